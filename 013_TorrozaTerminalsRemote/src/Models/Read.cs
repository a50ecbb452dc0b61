/*
 * Turns a decoded radio read into a Read tied to its measurement point. Device type and radio
 * number come from the point; read type, the sure flag and the date come from the data. In order,
 * Data holds one AlarmRead per event, one ReadParameter per parameter, the meter-specific read
 * chosen by the point's MeasuredValue, a DiagnosticRead when any diagnostic value was found, and
 * extra ReadParameter entries for types listed in AdditionalDiagnosticParameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Reads;
using AT.Models.Devices;
using AT.Models.Parameters;
using DateTime = System.DateTime;
using Torroza.Models.Reads;
using Torroza.Models.Routes;


namespace Torroza.Terminals.Remote.Models
{
    using Types = AT.Models.Devices.Types;

    public class Read : IRead
    {
        public Types DeviceType { get; set; }
        public uint RadioNumber { get; set; }
        public ReadTypes ReadType { get; set; }
        public DateTime MeasurementDate { get; set; }
        public ICollection<IReadData> Data { get; set; }
        public IMeasurementPoint MeasurementPoint { get; set; }
        public bool? SureReading { get; set; }
        public bool? HasAlarmsStandingMeters { get; set; }

        public Read() { }

        public Read(AT.Communication.Reads.ReadData readData, IMeasurementPoint measurementPoint)
        {
            if (readData == null) throw new ArgumentNullException(nameof(readData));
            MeasurementPoint = measurementPoint ?? throw new ArgumentNullException(nameof(measurementPoint));

            DeviceType = measurementPoint.Type;
            RadioNumber = measurementPoint.RadioNumber;
            ReadType = (ReadTypes)readData.Type;
            SureReading = readData.SureReading;
            MeasurementDate = readData.ReadDate;

            var list = new List<IReadData>();
            // Missing events give an empty array. The same alarms also go to the heat cost
            // allocator reads.
            var alarms = readData.Events?.Select(e => new AlarmRead(e, this)).ToArray() ?? new AlarmRead[0];
            list.AddRange(alarms);

            var parameters = readData.Parameters.Select(e => new ReadParameter(e, this)).ToArray();
            list.AddRange(parameters);

            // The meter reads work on the copies that ReadParameter made, not on readData's own
            // parameters.
            var atParameters = parameters.Select(e => e.Parameter).ToList();

            switch (measurementPoint.MeasuredValue)
            {
                case MeasuredValue.ColdWaterVolume:
                case MeasuredValue.HotWaterVolume:
                    list.Add(new WaterMeterRead(this, atParameters));
                    break;

                case MeasuredValue.GasVolume:
                    list.Add(new GasMeterRead(this, atParameters));
                    break;

                case MeasuredValue.HeatEnergyConsumption:
                    list.Add(new HeatMeterRead(this, atParameters));
                    break;

                case MeasuredValue.HeatEnergyCosts:
                    // Heat cost allocators give two entries, the previous billing period first and
                    // then the current one.
                    list.Add(new HeatCostAllocatorRead(this, atParameters, alarms, AT.Models.Reads.BillingPeriodType.Previous));
                    list.Add(new HeatCostAllocatorRead(this, atParameters, alarms, AT.Models.Reads.BillingPeriodType.Current));
                    break;

                default:
                    // Any other measured value makes the whole constructor fail.
                    throw new ArgumentOutOfRangeException();
            }


            var diagnostic = new DiagnosticRead(this, atParameters);
            if (diagnostic.IsSet)
                list.Add(diagnostic);


            // These wrap the same parameter objects that were already wrapped above, so such
            // parameters appear twice in Data.
            foreach (var parameter in atParameters.Where(e => AdditionalDiagnosticParameters.Contains(e.Type)))
                list.Add(new ReadParameter(this, parameter));

            Data = list.ToArray();
        }


        /// <summary>
        /// Equality looks only at read type, radio number, device type and date, so two reads with
        /// different Data compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is Read read &&
                   ReadType == read.ReadType &&
                   RadioNumber == read.RadioNumber &&
                   DeviceType == read.DeviceType &&
                   MeasurementDate == read.MeasurementDate;
        }
    }
}
