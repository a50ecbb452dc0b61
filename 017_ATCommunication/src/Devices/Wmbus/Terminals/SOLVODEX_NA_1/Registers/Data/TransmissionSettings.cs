/*
 * Groups five SettingMode values: a first mode, a second mode, weekdays, days of month and months.
 * Two groups are compared field by field. The public constructor requires all five, while the
 * internal one leaves them null for code in the same assembly to fill through the setters.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
    [SuppressMessage("ReSharper", "AutoPropertyCanBeMadeGetOnly.Global")]
    public class TransmissionSettings : IEquatable<TransmissionSettings>
    {
        public TransmissionSettings(SettingMode firstMode, SettingMode secondMode, SettingMode daysOfWeekMode, SettingMode daysOfMonthMode, SettingMode monthsMode)
        {
            // The arguments are checked in parameter order, so the exception names the first null
            // one.
            if (firstMode == null)
            {
                throw new ArgumentNullException("firstMode");
            }
            if (secondMode == null)
            {
                throw new ArgumentNullException("secondMode");
            }
            if (daysOfWeekMode == null)
            {
                throw new ArgumentNullException("daysOfWeekMode");
            }
            if (daysOfMonthMode == null)
            {
                throw new ArgumentNullException("daysOfMonthMode");
            }
            if (monthsMode == null)
            {
                throw new ArgumentNullException("monthsMode");
            }

            FirstMode = firstMode;
            SecondMode = secondMode;
            DaysOfWeekMode = daysOfWeekMode;
            DaysOfMonthMode = daysOfMonthMode;
            MonthsMode = monthsMode;
        }

        internal TransmissionSettings() { }

        public SettingMode FirstMode { get; set; }

        public SettingMode SecondMode { get; set; }

        public SettingMode DaysOfWeekMode { get; set; }

        public SettingMode DaysOfMonthMode { get; set; }

        public SettingMode MonthsMode { get; set; }

        #region Equality members

        /// <summary>
        /// Each pair is compared with SettingMode.Equals, stopping at the first mismatch. The other
        /// argument and every property on both sides must be non-null, since they are dereferenced
        /// without checks.
        /// </summary>
        public bool Equals(TransmissionSettings other)
        {
            return FirstMode.Equals(other.FirstMode) && SecondMode.Equals(other.SecondMode) &&
                   DaysOfWeekMode.Equals(other.DaysOfWeekMode) && DaysOfMonthMode.Equals(other.DaysOfMonthMode) &&
                   MonthsMode.Equals(other.MonthsMode);
        }

        #endregion
    }
}
