/*
 * Event flags in an int: current states use bits 0x01 to 0x04 and each stored copy sits three bits
 * higher, so 0x01 << 3 is MagneticFieldStored 0x08.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01
{
    [Flags]
    public enum EventCodes : int
    {
        MagneticFieldCurrent    = 0x01,
        AlrCur1Current          = 0x02,
        AlrCur2Current          = 0x04,
        MagneticFieldStored     = 0x08,
        AlrCur1Stored           = 0x10,
        AlrCur2Stored           = 0x20,
        PlusMiss                = 0x40,
        Remove                  = 0x80
    }
}
