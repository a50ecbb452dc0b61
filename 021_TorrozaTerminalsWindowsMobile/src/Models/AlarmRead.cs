/*
 * Builds an alarm reading from a ReadAlarmRow and the Read it belongs to. Each nullable column is
 * copied into a nullable property only when the column is not DBNull, so a missing value leaves
 * the property null.
 */
namespace Torroza.Terminals.WindowsMobile.Models
{
    using ReadAlarmRow = Torroza.Terminals.WindowsMobile.Database.DataSet.ReadAlarmRow;
    using Torroza.Models.Reads;
    using System;
    using AT.Models.Events;

    public class AlarmRead : ReadData, IAlarmRead
    {
        #region Public Properties

        public Types AlarmType { get; set; }

        /// <summary>
        /// Продолжительность утечки
        /// </summary>
        public TimeSpan? Duration { get; set; }

        /// <summary>
        /// Количество раз
        /// </summary>
        public int? Count { get; set; }

        /// <summary>
        /// Объем случившейся утечки
        /// </summary>
        public decimal? Volume { get; set; }

        /// <summary>
        /// Время первого возникновения утечки
        /// </summary>
        public DateTime? FirstOcurence { get; set; }
        public DateTime? LastOcurence { get; set; }
        public bool? IsStored { get; set; }
        public bool? IsActive { get; set; }

        #endregion

        #region Public Constructors

        /// <summary>
        /// Создает новый экземпляр объекта Models.AlarmRead.
        /// </summary>
        /// <param name="row">Строка базы данных WindowsMobile.</param>
        /// <param name="read">Снятие показаний, к которому относится утечка.</param>
        public AlarmRead(ReadAlarmRow row, Read read)
            : base(read)
        {
        	// Row.Type is cast directly to Types with no range check.
        	AlarmType = (Types) row.Type;
            // Duration is stored as a number of seconds, so 3725 becomes a TimeSpan of 1 hour, 2
            // minutes and 5 seconds.
            if (!row.IsDurationNull())
            {
                Duration = new TimeSpan(0, 0, (int)row.Duration);
            }

            // The Is...Null checks are needed because reading a DBNull column through a typed row
            // property throws.
            if (!row.IsCountNull())
            {
                Count = row.Count;
            }

            if (!row.IsVolumeNull())
            {
                Volume = row.Volume;
            }

            if (!row.IsFirstOcurenceNull())
            {
                FirstOcurence = row.FirstOcurence;
            }

            if (!row.IsLastOcurenceNull())
            {
                LastOcurence = row.LastOcurence;
            }

            if (!row.IsIsStoredNull())
            {
                IsStored = row.IsStored;
            }

            // IsActive takes its value from the IsCurrent column.
            if (!row.IsIsCurrentNull())
            {
                IsActive = row.IsCurrent;
            }
        }

        #endregion
    }
}
