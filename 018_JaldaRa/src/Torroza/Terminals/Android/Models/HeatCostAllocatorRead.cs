using System;
using Torroza.Models.Reads;

namespace Torroza.Terminals.Android.Models
{
    /// <summary>
    /// Распределитель тепла
    /// </summary>
    public class HeatCostAllocatorRead : ReadData, IHeatDivisorRead
    {
        /// <summary>
        /// Тип отчетного периода
        /// </summary>
        public AT.Models.Reads.BillingPeriodType AccountingPeriodType { get; set; }
        /// <summary>
        /// Показание
        /// </summary>
        public uint? Indication { get; set; }
        /// <summary>
        /// Средняя температура в текущем отчетном периоде
        /// </summary>
        public decimal? AverageCurrentTemperature { get; set; }
        /// <summary>
        /// Показание распределителя тепла за прошлый отчетный период
        /// </summary>
        public uint? PreviousAccountingPeriodIndication { get; set; }
        /// <summary>
        /// Время нарушения пломбы
        /// </summary>
        public DateTime? SealRemovalDateTime { get; set; }
        /// <summary>
        /// Дата начала текущего отчетного периода
        /// </summary>
        public DateTime? AccountingPeriodStartDate { get; set; }
        /// <summary>
        /// Средняя температура в прошлом отчетном периоде
        /// </summary>
        public decimal? PreviousAccountingAverageTemperature { get; set; }

        /// <summary>
        /// All values start null and are filled by the caller only from the columns that are
        /// present.
        /// </summary>
        public HeatCostAllocatorRead(IRead read) : base(read)
        {
        }
    }
}
