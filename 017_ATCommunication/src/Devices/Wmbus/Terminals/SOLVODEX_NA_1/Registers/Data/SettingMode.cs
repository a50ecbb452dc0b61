/*
 * Immutable triple of mode values compared by value: Count1 is of one enum type, and Count2 and
 * Count3 are of another.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class SettingMode : IEquatable<SettingMode>
    {
        public Count1Enum Count1 { get; private set; }
        public Count23Enum Count2 { get; private set; }
        public Count23Enum Count3 { get; private set; }

        public SettingMode(Count1Enum count1, Count23Enum count2, Count23Enum count3)
        {
            Count1 = count1;
            Count2 = count2;
            Count3 = count3;
        }

        #region Implementation of IEquatable<SettingMode>

        /// <summary>
        /// Equal when all three fields match. The other argument is dereferenced directly, so a
        /// null argument throws NullReferenceException.
        /// </summary>
        public bool Equals(SettingMode other)
        {
            return Count1 == other.Count1 && Count2 == other.Count2 && Count3 == other.Count3;
        }

        #endregion
    }
}
