/*
 * Groups five SettingMode values and compares two groups mode by mode. The public constructor
 * rejects any null mode with ArgumentNullException. The internal parameterless constructor leaves
 * all five null, for code in this assembly to fill later through the public setters.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data
{
    public class TransmissionSettingsAsynchronus : IEquatable<TransmissionSettingsAsynchronus>
    {   
		public TransmissionSettingsAsynchronus(SettingMode firstMode, SettingMode secondMode, SettingMode daysOfWeekMode, SettingMode daysOfMonthMode, SettingMode monthsMode)
        {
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

        internal TransmissionSettingsAsynchronus()
        {}

        public SettingMode FirstMode { get; set; }

        public SettingMode SecondMode { get; set; }

        public SettingMode DaysOfWeekMode { get; set; }

        public SettingMode DaysOfMonthMode { get; set; }

        public SettingMode MonthsMode { get; set; }

        /// <summary>
        /// Two groups are equal only when all five modes match by their count byte, and the first
        /// mismatch ends the check. Reaching a null mode on either side, or passing a null other,
        /// throws NullReferenceException.
        /// </summary>
        public bool Equals(TransmissionSettingsAsynchronus other)
        {
            return FirstMode.Equals(other.FirstMode) && SecondMode.Equals(other.SecondMode) && DaysOfWeekMode.Equals(other.DaysOfWeekMode) && DaysOfMonthMode.Equals(other.DaysOfMonthMode) && MonthsMode.Equals(other.MonthsMode);
        }
    }
}
