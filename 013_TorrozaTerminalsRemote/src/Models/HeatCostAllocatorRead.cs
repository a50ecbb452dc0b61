/*
 * Builds a heat cost allocator reading from a base read, the device's parameters and its alarm
 * reads. The richer constructor first looks up five values by parameter type for the chosen
 * billing period. It keeps each value only when the boxed value has the expected type, and then
 * scans the alarms for seal damage. Any value that is missing or has the wrong type leaves its
 * property null, and only AccountingPeriodType is always set.
 */
using System;
using System.Collections.Generic;
using AT.Models.Events;
using AT.Models.Parameters;
using DateTime = System.DateTime;
using AT.Models.Reads;
using Torroza.Models.Reads;

namespace Torroza.Terminals.Remote.Models
{
    public class HeatCostAllocatorRead : ReadData, IHeatDivisorRead
    {
        public HeatCostAllocatorRead(Read read) : base(read)
        {
        }

        public HeatCostAllocatorRead(Read read, IEnumerable<IParameter> parameters, IEnumerable<AlarmRead> alarmReads, BillingPeriodType billingPeriodType) : this(read)
        {
            // The finder is disposed once the five lookups are done, before the alarm scan, which
            // does not use it.
            using (var finder = new Finder(parameters))
            {
                // This is set from the argument even when none of the lookups below finds a
                // parameter.
                AccountingPeriodType = billingPeriodType;

                var parameter = finder.Find(AT.Models.Parameters.Types.Bearing, billingPeriodType);
                if (parameter?.Value is decimal)
                {
                    // The boxed decimal is unboxed first and then converted, so 1234.0 becomes
                    // 1234 and 12.7 is truncated to 12; a negative value or one above
                    // uint.MaxValue throws OverflowException.
                    Indication = (uint)(decimal)parameter.Value;
                }

                parameter = finder.Find(AT.Models.Parameters.Types.SettlementDate, billingPeriodType);
                if (parameter?.Value is DateTime)
                {
                    AccountingPeriodStartDate = (DateTime)parameter.Value;
                }

                parameter = finder.Find(AT.Models.Parameters.Types.AverageTemperature, billingPeriodType);
                if (parameter?.Value is decimal)
                {
                    AverageCurrentTemperature = (decimal)parameter.Value;
                }

                parameter = finder.Find(AT.Models.Parameters.Types.PreviousPeriodBearing, billingPeriodType);
                if (parameter?.Value is decimal)
                {
                    PreviousAccountingPeriodIndication = (uint)(decimal)parameter.Value;
                }

                parameter = finder.Find(AT.Models.Parameters.Types.PreviousPeriodAverageTemperature, billingPeriodType);
                if (parameter?.Value is decimal)
                {
                    PreviousAccountingAverageTemperature = (decimal)parameter.Value;
                }
            }

            // Every alarm is visited, and a later matching alarm overwrites an earlier one, so
            // with several seal-damage alarms the one listed last decides, whatever its date.
            foreach (var alarmRead in alarmReads)
            {
                if (alarmRead.AlarmType != AT.Models.Events.Types.SealDamaged)
                    continue;

                // A seal-damage alarm without a last occurrence leaves any value already found
                // unchanged.
                if (alarmRead.LastOcurence.HasValue)
                {
                    SealRemovalDateTime = alarmRead.LastOcurence.Value;
                }
            }
        }

        public BillingPeriodType AccountingPeriodType { get; set; }
        public DateTime? AccountingPeriodStartDate { get; set; }
        public uint? Indication { get; set; }
        public decimal? AverageCurrentTemperature { get; set; }
        public uint? PreviousAccountingPeriodIndication { get; set; }
        public decimal? PreviousAccountingAverageTemperature { get; set; }
        public DateTime? SealRemovalDateTime { get; set; }
    }
}
