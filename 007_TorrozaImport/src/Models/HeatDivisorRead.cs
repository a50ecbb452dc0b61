/*
 * Holds the heat-divisor values of a read: the current and previous indications, accounting period
 * settings, temperatures and the seal removal time.
 */
using System;
using AT.Models.Parameters;
using Torroza.Models.Reads;
using AT.Models.Reads;
using DateTime = System.DateTime;
using IRead = Torroza.Models.Reads.IRead;


namespace Torroza.Import.Models
{
    internal class HeatDivisorRead : IHeatDivisorRead
    {
        /// <summary>
        /// Both read namespaces are imported, so the alias fixes IRead to
        /// Torroza.Models.Reads.IRead.
        /// </summary>
        public IRead Read { get; set; }
        public uint? Indication { get; set; }
        public byte? AccountingPeriodDay { get; set; }
        public byte? AccountingPeriodMonth { get; set; }
        public uint? PreviousAccountingPeriodIndication { get; set; }
        public decimal? PreviousAccountingAverageTemperature { get; set; }
        public DateTime? SealRemovalDateTime { get; set; }
        public DateTime? AccountingPeriodStartDate { get; set; }        
        /// <summary>
        /// Unlike the other values, this one is not nullable and always has a value.
        /// </summary>
        public BillingPeriodType AccountingPeriodType { get; set; }
        public decimal? AverageCurrentTemperature { get; set; }

        public void Dispose() => Read = null;
    }
}
