/*
 * Wraps one count byte and compares two instances by that byte alone.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data
{
    public class SettingMode : IEquatable<SettingMode>
    {   
		public byte Count1 { get; private set; }

        public SettingMode(byte count1)
        {
            Count1 = count1;
        }

        /// <summary>
        /// A null argument throws NullReferenceException, because other is dereferenced.
        /// </summary>
        public bool Equals(SettingMode other)
        {
            return Count1 == other.Count1;
        }
    }
}
