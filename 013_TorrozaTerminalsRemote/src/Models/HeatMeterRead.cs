/*
 * Builds a heat meter reading from a read's parameters, filling volume, energy, flow, two more
 * volumes, flow and return temperatures, and client and device numbers. Each value is set only
 * when the parameter Finder returns one that holds a decimal. HeatMeterReadType and Unit are not
 * set by either constructor.
 */
using System;
using System.Collections.Generic;
using AT.Models.Parameters;
using Torroza.Models.Reads;


namespace Torroza.Terminals.Remote.Models
{
    public class HeatMeterRead : ReadData, IHeatMeterRead
    {
        public HeatMeterReadTypes? HeatMeterReadType { get; set; }
        public decimal? Volume { get; set; }
        public decimal? Energy { get; set; }
        public string Unit { get; set; }
        public decimal? FlowTemperature { get; set; }
        public decimal? ReturnTemperature { get; set; }
        public decimal? Volume1 { get; set; }
        public decimal? Volume2 { get; set; }
        public decimal? Flow { get; set; }
        public long? ClientNumber { get; set; }
        public long? ManufacturerNumber { get; set; }


        public HeatMeterRead(Read read) : base(read) { }

        public HeatMeterRead(Read read, IEnumerable<IParameter> parameters)
            : this(read)
        {
            using (var finder = new Finder(parameters))
            {
                var parameter = finder.Find(AT.Models.Parameters.Types.Volume);
                if (parameter?.Value is decimal)
                    Volume = GetValueM3(parameter);

                parameter = finder.Find(AT.Models.Parameters.Types.Energy);
                if (parameter?.Value is decimal)
                    Energy = GetEnergyValue(parameter);

                // Flow goes through the same GetValueM3 helper as the volumes.
                parameter = finder.Find(AT.Models.Parameters.Types.Flow);
                if (parameter?.Value is decimal)
                    Flow = GetValueM3(parameter);

                // The extra string argument selects which volume parameter is taken; the two
                // strings fill Volume1 and Volume2.
                parameter = finder.Find(AT.Models.Parameters.Types.Volume, "1.2.1");
                if (parameter?.Value is decimal)
                    Volume1 = GetValueM3(parameter);

                parameter = finder.Find(AT.Models.Parameters.Types.Volume, "1.3.1");
                if (parameter?.Value is decimal)
                    Volume2 = GetValueM3(parameter);

                parameter = finder.Find(AT.Models.Parameters.Types.FlowTemperature);
                // Temperatures are copied without conversion, unlike volume, energy and flow.
                if (parameter?.Value is decimal)
                    FlowTemperature = (decimal?)parameter.Value;

                parameter = finder.Find(AT.Models.Parameters.Types.ReturnTemperature);
                if (parameter?.Value is decimal)
                    ReturnTemperature = (decimal?)parameter.Value;

                parameter = finder.Find(AT.Models.Parameters.Types.CientNumber);
                // Convert.ToInt64 rounds a decimal to the nearest whole number, with ties going to
                // the even one, so 1234.5 gives 1234 and 1235.5 gives 1236. A value outside the
                // long range throws OverflowException.
                if (parameter?.Value is decimal)
                    ClientNumber = Convert.ToInt64(parameter.Value);

                parameter = finder.Find(AT.Models.Parameters.Types.MeasurementDeviceNumber);
                if (parameter?.Value is decimal)
                    ManufacturerNumber = Convert.ToInt64(parameter.Value);
            }
        }
    }
}
