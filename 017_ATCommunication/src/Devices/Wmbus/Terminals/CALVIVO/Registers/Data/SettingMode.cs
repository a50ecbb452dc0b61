/*
 * Holds three count settings as an immutable triple. Two instances are equal when all three counts
 * match, and TransmissionSettings.Equals relies on this for each of its modes.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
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

        public bool Equals(SettingMode other)
        {
            return Count1 == other.Count1 && Count2 == other.Count2 && Count3 == other.Count3;
        }
    }
}
