using System;
using Torroza.Models.Reads;
using AT.Models.Events;

namespace Torroza.Terminals.SonarMobile1.Models
{
    /// <summary>
    /// Details of one alarm event; each field is nullable, so null means the device did not report
    /// it.
    /// </summary>
    public class AlarmRead : ReadData, IAlarmRead
    {
        /// <summary>
        /// Parametry zdarzenia alarmowego
        /// </summary>
        public AT.Models.Events.Types AlarmType { get; set; }
        /// <summary>
        /// Czas trwania zdarzenia
        /// </summary>
        public TimeSpan? Duration { get; set; }
        /// <summary>
        /// Liczba wystąpień
        /// </summary>
        public int? Count { get; set; }
        /// <summary>
        /// Objętość
        /// </summary>
        public decimal? Volume { get; set; }
        /// <summary>
        /// Czas pierwszego wystąpienia
        /// </summary>
        public DateTime? FirstOcurence { get; set; }
        /// <summary>
        /// Czas ostatniego wystąpienia
        /// </summary>
        public DateTime? LastOcurence { get; set; }
        /// <summary>
        /// Czy zdarzenie trwałe?
        /// </summary>
        public bool? IsStored { get; set; }
        /// <summary>
        /// Czy zdarzenie aktywne?
        /// </summary>
        public bool? IsActive { get; set; }

        /// <summary>
        /// Tworzy nowe zdarzenia alarmowe
        /// </summary>
        /// <param name="read">Odczyt</param>
        public AlarmRead(IRead read)
            : base(read)
        {
        }

        /// <summary>
        /// Tworzy zdarzenie alarmowe danego typu
        /// </summary>
        /// <param name="read">Odczyt</param>
        /// <param name="alarmType">Typ zdarzenia</param>
        /// <param name="isStored">Czy zdarzenie trwałe?</param>
        /// <param name="isActive">Czy zdarzenie aktywne?</param>
        public AlarmRead(IRead read, AT.Models.Events.Types alarmType, bool isStored, bool isActive)
            : base(read)
        {
            AlarmType = alarmType;
            IsStored = isStored;
            IsActive = isActive;
        }
    }
}
