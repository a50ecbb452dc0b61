using System;
using AT.Models.Reads;

namespace Torroza.Models.Reads
{
    /// <summary>
    /// Heat-cost allocator read, covering the current and previous accounting periods.
    /// </summary>
    public interface IHeatDivisorRead : IReadData
    {
        /// <summary>
        /// Type of the period of scale division of the reading of the device.
        /// </summary>
        BillingPeriodType AccountingPeriodType { get; set; }

        /// <summary>
        /// Start time of the accounting period of the scale division of the device.
        /// </summary>
        DateTime? AccountingPeriodStartDate { get; set; }

        /// <summary>
        /// Value of the scale division of the reading during the accounting period.
        /// </summary>
        uint? Indication { get; set; }

        /// <summary>
        /// Current average room temperature.
        /// </summary>
        decimal? AverageCurrentTemperature { get; set; }

        /// <summary>
        /// Value of the scale division of the readings for the previous accounting period.
        /// </summary>
        uint? PreviousAccountingPeriodIndication { get; set; }

        /// <summary>
        /// Average room temperature during the previous accounting period.
        /// </summary>
        decimal? PreviousAccountingAverageTemperature { get; set; }

        /// <summary>
        /// When the device seal was removed. Null when none was reported.
        /// </summary>
        DateTime? SealRemovalDateTime { get; set; }
    }
}
