/*
 * Status flags in bits 0x20, 0x40 and 0x80, the top three of a byte.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Enums
{
    [Flags]
    public enum MelmerelStatus
    {
        // For Melmerel only
        SealStatus = 0x40,
        HeatSinkStatus = 0x20,
        AccelerometerStatus = 0x80,
    }
}
