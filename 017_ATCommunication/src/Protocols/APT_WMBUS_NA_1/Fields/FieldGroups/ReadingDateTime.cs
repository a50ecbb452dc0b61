using Apt.Utils;
using System;
using System.Linq;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.FieldGroups
{
    /// <summary>
    /// Reading date and time (derived from a precision clock located in the device).
    /// </summary>
    public class ReadingDateTime
    {
        /// <summary>
        /// Internal constructor; month, day of month, day of week and hour are kept as separate
        /// fields, each created once.
        /// </summary>
        internal ReadingDateTime() { }

        #region Proprietà della classe 'ReadingDateTime'.

        /// <summary>
        /// Mese di lettura.
        /// </summary>
        public ReadingMonth Month { get; } = new ReadingMonth();

        /// <summary>
        /// Giorno del mese di lettura.
        /// </summary>
        public ReadingDayOfMonth DayOfMonth { get; } = new ReadingDayOfMonth();

        /// <summary>
        /// Giono della settimana di lettura.
        /// </summary>
        public ReadingDayOfWeek DayOfWeek { get; } = new ReadingDayOfWeek();

        /// <summary>
        /// Ora di lettura.
        /// </summary>
        public ReadingHour Hour { get; } = new ReadingHour();

        #endregion
    }
}
