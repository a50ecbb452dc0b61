using System;
using AT.Models.Reads;
using Torroza.Models.Reads;

namespace Torroza.Import.Models
{
    /// <summary>
    /// Readings are nullable, so a value a read does not carry stays null. Dispose only clears the
    /// Read reference.
    /// </summary>
    class HeatDivisorRead : IHeatDivisorRead
    {
        /// <summary>
        /// Główny obiekt odczytu.
        /// </summary>
        public IRead Read { get; set; }
        /// <summary>
        /// Obiekt bilkingowy.
        /// </summary>
        public uint? Indication { get; set; }
        /// <summary>
        /// Offset punktu odnietu dnia.
        /// </summary>
        public byte? AccountingPeriodDay { get; set; }
        /// <summary>
        /// Offset punktu odnietu miesiąca.
        /// </summary>
        public byte? AccountingPeriodMonth { get; set; }
        /// <summary>
        /// Poprzednia wartość obiektu bilingowego.
        /// </summary>
        public uint? PreviousAccountingPeriodIndication { get; set; }
        /// <summary>
        /// Średnia temperatura.
        /// </summary>
        public decimal? PreviousAccountingAverageTemperature { get; set; }
        /// <summary>
        /// Data zerwania kontroli.
        /// </summary>
        public DateTime? SealRemovalDateTime { get; set; }
        /// <summary>
        /// Początek obiektu bilingowego.
        /// </summary>
        public DateTime? AccountingPeriodStartDate { get; set; }

        /// <summary>
        /// Unlike the other values this one is not nullable, so when it is not set it holds the
        /// enum's default value.
        /// </summary>
        public BillingPeriodType AccountingPeriodType { get; set; }

        public decimal? AverageCurrentTemperature { get; set; }

        public void Dispose()
        {
            Read = null;
        }
    }
}
