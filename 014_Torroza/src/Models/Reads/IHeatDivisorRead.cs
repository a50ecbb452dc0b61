using System;

namespace Torroza.Models.Reads
{
    using AT.Models.Reads;

    /// <summary>
    /// Heat cost divisor read: the current indication and average temperature, plus the same pair
    /// for the previous accounting period.
    /// </summary>
    public interface IHeatDivisorRead : IReadData
    {
        BillingPeriodType AccountingPeriodType { get; set; }

        DateTime? AccountingPeriodStartDate { get; set; }

        uint? Indication { get; set; }

        decimal? AverageCurrentTemperature { get; set; }

        uint? PreviousAccountingPeriodIndication { get; set; }

        decimal? PreviousAccountingAverageTemperature { get; set; }

        DateTime? SealRemovalDateTime { get; set; }
    }
}
