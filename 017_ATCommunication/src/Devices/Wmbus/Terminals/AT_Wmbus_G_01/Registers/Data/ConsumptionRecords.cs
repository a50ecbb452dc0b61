/*
 * Immutable holder of six uint totals. Each value is assigned once by the constructor, and the
 * private setters keep callers from changing it afterwards.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data
{
    public class ConsumptionRecords
    {
        public uint Total { get; private set; }
        public uint TotalRoundSettlement { get; private set; }
        public uint TotalPrevDay { get; private set; }
        public uint TotalWithError { get; private set; }
        public uint TotalPrevDayWithError { get; private set; }
        public uint TotalPrevMonthWithError { get; private set; }

        /// <summary>
        /// Arguments map one to one onto the properties with matching names, and the order of
        /// assignment has no effect.
        /// </summary>
        public ConsumptionRecords(uint total, uint totalRoundSettlement, uint totalPrevDay,
            uint totalWithError, uint totalPrevDayWithError, uint totalPrevMonthWithError)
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
