/*
 * Stores three 16-bit unsigned values, each 0 to 65535, read-only once the constructor sets them;
 * ushort and UInt16 are the same type.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data
{
    public class TransmissionTestMode
    {
        public UInt16 Tt { get; private set; }
        public UInt16 Tcnt { get; private set; }
        public UInt16 Td { get; private set; }
        public TransmissionTestMode(ushort tt, UInt16 tcnt, ushort td)
        {
            Td = td;
            Tcnt = tcnt;
            Tt = tt;
        }
    }
}
