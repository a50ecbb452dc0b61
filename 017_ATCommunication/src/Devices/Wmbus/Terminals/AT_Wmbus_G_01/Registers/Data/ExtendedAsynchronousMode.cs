/*
 * Immutable holder of two ushort values and two hour-minute pairs, all set by the constructor.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data
{
    public class ExtendedAsynchronousMode
    {
        public ushort Ak { get; private set; }

        public ushort Ad { get; private set; }

        public byte StHour { get; private set; }

        public byte StMinute { get; private set; }

        public byte SpHour { get; private set; }

        public byte SpMinute { get; private set; }

        /// <summary>
        /// Each argument goes to the property of the same name, and no range check is made on the
        /// hours or minutes.
        /// </summary>
        public ExtendedAsynchronousMode(ushort ak, ushort ad, byte stHour, byte stMinute, byte spHour, byte spMinute)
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
