/*
 * Names the AT_Wmbus_G_01 event flags; each Stored flag is its Current flag shifted left three
 * bits, e.g. 0x02 to 0x10.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01
{
    [Flags]
    public enum EventCodes
    {
        MagneticFieldCurrent = 0x0001,
        AlrCur1Current = 0x0002,
        AlrCur2Current = 0x0004,
        MagneticFieldStored = 0x0008,
        AlrCur1Stored = 0x0010,
        AlrCur2Stored = 0x0020,
        PlusMiss = 0x0040,
        Remove = 0x0080,
    }
}
