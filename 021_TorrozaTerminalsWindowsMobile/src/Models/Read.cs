/*
 * Builds one read of a measurement point from a read row, gathering its alarms, stored parameters
 * and derived values into Data. The type-specific entry is chosen by the point's measured value
 * and built from the row's parameters; heat cost allocator entries also use the earlier reads and
 * the alarms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Models.Devices;
using AT.Models.Reads;
using Torroza.Models.Reads;
using Torroza.Models.Routes;
using static Torroza.Terminals.WindowsMobile.Database.DataSet;
using IRead = Torroza.Models.Reads.IRead;
using ReadTypes = Torroza.Models.Reads.ReadTypes;

namespace Torroza.Terminals.WindowsMobile.Models
{
    public class Read : IRead
    {
        public AT.Models.Devices.Types DeviceType { get; set; }

        public uint RadioNumber { get; set; }

        public ReadTypes ReadType { get; set; }

        public DateTime MeasurementDate { get; set; }

        public ICollection<IReadData> Data { get; set; }

        public IMeasurementPoint MeasurementPoint { get; set; }

        public bool? SureReading { get; set; }

        public bool? HasAlarmsStandingMeters { get; set; }

        /// <summary>
        /// previousReads is used only for heat cost allocators, where it is copied once and shared
        /// by both billing-period entries.
        /// </summary>
        public Read(ReadRow readRow, IMeasurementPoint measurementPoint, IEnumerable<IRead> previousReads)
        {
            if (readRow == null)
            {
                throw new ArgumentNullException(nameof(readRow));
            }
            if (measurementPoint == null)
            {
                throw new ArgumentNullException(nameof(measurementPoint));
            }

            MeasurementPoint = measurementPoint;
            DeviceType = measurementPoint.Type;
            RadioNumber = measurementPoint.RadioNumber;
            ReadType = (ReadTypes)readRow.ReadType_Id;
            // SureReading is never null here; it is the negation of the row's uncertainty flag.
            SureReading = !readRow.IsUncertain;
            MeasurementDate = readRow.MeterDate;
            // Data keeps this order: alarms, stored parameters, the type-specific entry, the
            // diagnostic entry if set, then the extra diagnostic parameters.
            var data = new List<IReadData>();

            var alarms = readRow.GetReadAlarmRows().Select(e => new AlarmRead(e, this)).ToArray();
            data.AddRange(alarms);
            var readParameters = readRow.GetReadDataRows().Select(e => new ReadParameter(e, this)).ToArray();
            data.AddRange(readParameters);

            var parameters = readParameters.Select(e => e.Parameter).ToList();

            // Both water kinds share WaterMeterRead, and a measured value outside the listed cases
            // throws.
            switch (measurementPoint.MeasuredValue)
            {
                case MeasuredValue.ColdWaterVolume:
                case MeasuredValue.HotWaterVolume:
                    data.Add(new WaterMeterRead(this, parameters));
                    break;
                case MeasuredValue.GasVolume:
                    data.Add(new GasMeterRead(this, parameters));
                    break;
                case MeasuredValue.HeatEnergyConsumption:
                    data.Add(new HeatMeterRead(this, parameters));
                    break;
                case MeasuredValue.HeatEnergyCosts:
                    var prevReads = previousReads.ToArray();
                    // Two allocator entries are added, one per billing period, monthly before
                    // yearly.
                    data.Add(new HeatCostAllocatorRead(this, parameters, prevReads, alarms,BillingPeriodType.Month));
                    data.Add(new HeatCostAllocatorRead(this, parameters, prevReads, alarms,BillingPeriodType.Year));
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            var diagnostyc = new DiagnosticRead(this, parameters);
            if (diagnostyc.IsSet)
            {
                data.Add(diagnostyc);
            }
            // Parameters whose type is in AdditionalDiagnosticParameters are added again as their
            // own ReadParameter entries, sharing the same parameter instance.
            foreach (var additionalDiagnostic in parameters.Where(e=>AdditionalDiagnosticParameters.Contains(e.Type)))
            {
                data.Add(new ReadParameter(this, additionalDiagnostic));
            }
            // Stored as an array, so calling Add on Data afterwards throws NotSupportedException.
            Data = data.ToArray();
        }

    }
}
