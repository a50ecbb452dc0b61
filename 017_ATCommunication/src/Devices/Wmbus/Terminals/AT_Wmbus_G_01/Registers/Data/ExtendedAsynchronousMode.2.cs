/*
 * Holds two 16-bit values and two hour-and-minute byte pairs, all read-only and set once through
 * the constructor.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data
{
    public class ExtendedAsynchronousMode
    {
        public UInt16 Ak { get; private set; }
        public UInt16 Ad { get; private set; }
        public byte StHour { get; private set; }
        public byte StMinute { get; private set; }
        public byte SpHour { get; private set; }
        public byte SpMinute { get; private set; }
        /// <summary>
        /// Hours and minutes are stored as given, with no check against 0-23 or 0-59.
        /// </summary>
        public ExtendedAsynchronousMode(UInt16 ak, UInt16 ad, byte stHour, byte stMinute, byte spHour, byte spMinute)
        {
            Ad = ad;
            Ak = ak;
            StHour = stHour;
            StMinute = stMinute;
            SpHour = spHour;
            SpMinute = spMinute;
        }
    }
}
