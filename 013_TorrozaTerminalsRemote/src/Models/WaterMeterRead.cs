/*
 * Builds a water meter read from a read and its parameters, converting volumes to cubic metres
 * through the inherited GetValueM3.
 */
using System.Collections.Generic;

using AT.Models.Parameters;

using Torroza.Models.Reads;

namespace Torroza.Terminals.Remote.Models
{
    public class WaterMeterRead : ReadData, IWaterMeterRead
    {
        public decimal? Volume { get; set; }
        public decimal? ReversVolume { get; set; }
        public string ManufacturerNumber { get; set; }



        public WaterMeterRead()
            : base()
        {

        }
        public WaterMeterRead(Read read)
            : base(read)
        {

        }
        /// <summary>
        /// Volume and ReversVolume stay null when their parameter is absent or its value is not
        /// decimal. Otherwise GetValueM3 converts the value, so 1500 in L with no prefix becomes
        /// 1.5. A unit other than L or M3 makes the constructor throw. ManufacturerNumber becomes
        /// empty rather than null when there is no string device number.
        /// </summary>
        public WaterMeterRead(Read read, IEnumerable<IParameter> parameters) : this(read)
        {
            using (var finder = new Finder(parameters))
            {
                IParameter parameter = finder.Find(AT.Models.Parameters.Types.Volume);
                if (parameter != null && parameter.Value is decimal)
                {
                    this.Volume = base.GetValueM3(parameter);
                }

                // ReversVolume is filled from the ReverseVolume parameter.
                parameter = finder.Find(AT.Models.Parameters.Types.ReverseVolume);
                if (parameter != null && parameter.Value is decimal)
                {
                    this.ReversVolume = base.GetValueM3(parameter);
                }

                parameter = finder.Find(AT.Models.Parameters.Types.MeasurementDeviceNumber);
                if (parameter != null && parameter.Value is string)
                {
                    this.ManufacturerNumber = (string)parameter.Value;
                }
                else
                {
                    this.ManufacturerNumber = string.Empty;
                }
            }
        }
    }
}
