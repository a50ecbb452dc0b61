/*
 * Builds a heat cost allocator read from a base read plus its separate parameter and alarm lists.
 * The fuller constructor uses a Finder to look up each reading value by parameter type for the
 * given billing period. It copies a value only when the parameter is present and holds the
 * expected runtime type. It then scans the alarms for the time the device was removed. Any value
 * that isn't found stays null.
 */
using DateTime = System.DateTime;
using System;
using System.Collections.Generic;
using AT.Models.Parameters;
using AT.Models.Reads;
using Torroza.Models.Reads;
using IRead = Torroza.Models.Reads.IRead;
using EventTypes = AT.Models.Events.Types;
using ParameterTypes = AT.Models.Parameters.Types;

namespace Torroza.Terminals.WindowsMobile.Models {
    public class HeatCostAllocatorRead : ReadData, IHeatDivisorRead {

        public HeatCostAllocatorRead(Read read) : base(read) { }

        /// <summary>
        /// alarmReads must not be null because it is enumerated directly. The parameters go to a
        /// Finder, which is disposed once all five lookups are done.
        /// </summary>
        public HeatCostAllocatorRead(Read read, IEnumerable<IParameter> parameters, 
            IEnumerable<IRead> previousReads, IEnumerable<AlarmRead> alarmReads, BillingPeriodType billingPeriodType) : this(read) {
            
            using (var finder = new Finder(parameters)) {
                AccountingPeriodType = billingPeriodType;

                IParameter p;

                p = finder.Find(ParameterTypes.Bearing, billingPeriodType);
                if (p != null) {
                    if (p.Value is decimal) {
                        // The decimal-to-uint cast drops the fraction, so 123.7 becomes 123. It
                        // throws OverflowException for values below zero or above uint.MaxValue.
                        Indication = (uint)(decimal)p.Value;
                    }
                }

                p = finder.Find(ParameterTypes.SettlementDate, billingPeriodType);
                if (p != null) {
                    if (p.Value is DateTime) {
                        AccountingPeriodStartDate = (DateTime)p.Value;
                    }
                }

                p = finder.Find(ParameterTypes.AverageTemperature, billingPeriodType);
                if (p != null) {
                    if (p.Value is decimal) {
                        AverageCurrentTemperature = (decimal)p.Value;
                    }
                }

                p = finder.Find(ParameterTypes.PreviousPeriodBearing, billingPeriodType);
                if (p != null) {
                    if (p.Value is decimal) {
                        PreviousAccountingPeriodIndication = (uint)(decimal)p.Value;
                    }
                }

                p = finder.Find(ParameterTypes.PreviousPeriodAverageTemperature, billingPeriodType);
                if (p != null) {
                    if (p.Value is decimal) {
                        PreviousAccountingAverageTemperature = (decimal)p.Value;
                    }
                }
            }

            // Each DeviceRemoved alarm that has a last occurrence overwrites the one before, so
            // the last such alarm in enumeration order wins. Alarms without a date leave the
            // property unchanged.
            foreach (var alarmRead in alarmReads) {
                if (alarmRead.AlarmType == EventTypes.DeviceRemoved) {
                    if (alarmRead.LastOcurence.HasValue) {
                        SealRemovalDateTime = alarmRead.LastOcurence.Value;
                    }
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
