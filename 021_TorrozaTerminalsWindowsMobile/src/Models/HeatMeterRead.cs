/*
 * Maps a heat meter reading's parameters onto volumes, energy, flow, temperatures, and client and
 * manufacturer numbers. Each lookup keeps a value only when the parameter exists and holds a
 * decimal, and otherwise leaves the property null. Volumes and flow pass through GetValueM3 and
 * energy through GetEnergyValue from ReadData, while temperatures are taken as stored. This
 * constructor does not set HeatMeterReadType or Unit.
 */
namespace Torroza.Terminals.WindowsMobile.Models
{
    using Torroza.Models.Reads;
    using AT.Models.Parameters;
    using System;
    using System.Collections.Generic;

    public class HeatMeterRead : ReadData, IHeatMeterRead
    {
        #region Public Properties

        public HeatMeterReadTypes? HeatMeterReadType { get; set; }

        public decimal? Volume { get; set; } 

        public decimal? Energy { get; set; } 

        public decimal? FlowTemperature { get; set; } 

        public decimal? ReturnTemperature { get; set; } 

        public decimal? Volume1 { get; set; } 

        public decimal? Volume2 { get; set; }

        public decimal? Flow { get; set; } 

        public Int64? ClientNumber { get; set; } 

        public Int64? ManufacturerNumber { get; set; }

        public string Unit { get; set; }

        #endregion

        #region Public Constructors

        /// <summary>
        /// Leaves every value null. The parameter constructor runs this one first.
        /// </summary>
        public HeatMeterRead(Read read) : base(read) { }

        public HeatMeterRead(Read read, IEnumerable<IParameter> parameters) : this(read)
        {
            using (var finder = new Finder(parameters))
            {
                var parameter = finder.Find(Types.Volume);
                if (parameter != null
                    && parameter.Value is decimal)
                {
                    Volume = GetValueM3(parameter);
                }

                // Energy comes from the ThermalEnergy type, not from a type named Energy.
                parameter = finder.Find(Types.ThermalEnergy);
                if (parameter != null
                    && parameter.Value is decimal)
                {
                    Energy = GetEnergyValue(parameter);
                }

                // Flow goes through the same GetValueM3 helper as the volumes.
                parameter = finder.Find(Types.Flow);
                if (parameter != null
                    && parameter.Value is decimal)
                {
                    Flow = GetValueM3(parameter);
                }

                // Volume1 and Volume2 come from the Volume type looked up with the strings "1.2.1"
                // and "1.3.1" and a null third argument. These lookups are separate from the plain
                // Volume lookup above.
                parameter = finder.Find(Types.Volume, "1.2.1", null);
                if (parameter != null
                    && parameter.Value is decimal)
                {
                    Volume1 = GetValueM3(parameter);
                }

                parameter = finder.Find(Types.Volume, "1.3.1", null);
                if (parameter != null
                    && parameter.Value is decimal)
                {
                    Volume2 = GetValueM3(parameter);
                }

                parameter = finder.Find(Types.FlowTemperature);
                if (parameter != null
                    && parameter.Value is decimal)
                {
                    // Flow and return temperatures skip the conversion helpers and keep the raw
                    // decimal.
                    FlowTemperature = (decimal)parameter.Value;
                }

                parameter = finder.Find(Types.ReturnTemperature);
                if (parameter != null
                    && parameter.Value is decimal)
                {
                    ReturnTemperature = (decimal)parameter.Value;
                }

                parameter = finder.Find(Types.CientNumber);
                if (parameter != null
                    && parameter.Value is decimal)
                {
                    // Convert.ToInt64 rounds a decimal to the nearest integer with ties to even,
                    // so 12.5 gives 12 and 13.5 gives 14. A value outside the Int64 range throws
                    // OverflowException.
                    ClientNumber = Convert.ToInt64(parameter.Value);
                }

                parameter = finder.Find(Types.MeasurementDeviceNumber);
                if (parameter != null
                    && parameter.Value is decimal)
                {
                    // Uses the same rounding as ClientNumber, here applied to the
                    // MeasurementDeviceNumber type.
                    ManufacturerNumber = Convert.ToInt64(parameter.Value);
                }
            }
        }

        #endregion
    }
}
