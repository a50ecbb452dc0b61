/*
 * Groups five SettingMode values and compares them field by field. The public constructor rejects
 * any null mode. The internal constructor leaves all five null so code in this assembly can assign
 * them later through the setters. Equality delegates to SettingMode.Equals for each pair in a
 * fixed order and stops at the first mismatch.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    public class TransmissionSettings : IEquatable<TransmissionSettings>
    {
        /// <summary>
        /// Opcje transmisji
        /// </summary>
        /// <param name="firstMode">Tryb 1 transmisji</param>
        /// <param name="secondMode">Tryb 2 transmisji</param>
        /// <param name="daysOfWeekMode">Tryb 3 transmisji</param>
        /// <param name="daysOfMonthMode">Tryb 4 transmisji</param>
        /// <param name="monthsMode">Tryb 5 transmisji</param>
        public TransmissionSettings(SettingMode firstMode, SettingMode secondMode, SettingMode daysOfWeekMode, SettingMode daysOfMonthMode, SettingMode monthsMode)
        {
            // The checks run in parameter order, so the exception names the first null argument.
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

            this.FirstMode = firstMode;
            this.SecondMode = secondMode;
            this.DaysOfWeekMode = daysOfWeekMode;
            this.DaysOfMonthMode = daysOfMonthMode;
            this.MonthsMode = monthsMode;
        }

        /// <summary>
        /// Opcje transmisji
        /// </summary>
        internal TransmissionSettings()
        {
        }

        public SettingMode FirstMode { get; set; }
        
        public SettingMode SecondMode { get; set; }

        public SettingMode DaysOfWeekMode { get; set; }

        public SettingMode DaysOfMonthMode { get; set; }

        public SettingMode MonthsMode { get; set; }

        /// <summary>
        /// Every mode must be set on this object before calling, because each comparison calls
        /// Equals on this object's mode. An instance built by the internal constructor and not yet
        /// filled has null modes.
        /// </summary>
        public bool Equals(TransmissionSettings other)
        {
            return (this.FirstMode.Equals(other.FirstMode))
                   && (this.SecondMode.Equals(other.SecondMode))
                   && (this.DaysOfWeekMode.Equals(other.DaysOfWeekMode))
                   && (this.DaysOfMonthMode.Equals(other.DaysOfMonthMode))
                   && (this.MonthsMode.Equals(other.MonthsMode));
        }
    }
}
