/*
 * Holds six unsigned 32-bit consumption totals that cannot change after construction, because
 * every setter is private and only the constructor fills them.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data
{
    /// <summary>
    /// 32 BIT
    /// </summary>
    public class ConsumptionRecords
    {
        public UInt32 Total { get; private set; }
        public UInt32 TotalRoundSettlement { get; private set; }
        public UInt32 TotalPrevDay { get; private set; }
        public UInt32 TotalWithError { get; private set; }
        public UInt32 TotalPrevDayWithError { get; private set; }
        public UInt32 TotalPrevMonthWithError { get; private set; }

        /// <summary>
        /// Arguments follow the property declaration order; the assignment order inside does not
        /// matter, since no property reads another, and no value is range-checked.
        /// </summary>
        public ConsumptionRecords(UInt32 total, UInt32 totalRoundSettlement, UInt32 totalPrevDay, UInt32 totalWithError, UInt32 totalPrevDayWithError, UInt32 totalPrevMonthWithError)
        {
            TotalPrevMonthWithError = totalPrevMonthWithError;
            TotalPrevDayWithError = totalPrevDayWithError;
            TotalWithError = totalWithError;
            TotalRoundSettlement = totalRoundSettlement;
            TotalPrevDay = totalPrevDay;
            Total = total;
        }


    }
}
