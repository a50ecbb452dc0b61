/*
 * Names three Melmerel status flags in the top bits 0x20, 0x40 and 0x80 of a byte.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Enums
{
    [Flags]
    public enum MelmerelStatus
    {
        SealStatus                      = 0x40,
        HeatSinkStatus                  = 0x20,
        AccelerometerStatus             = 0x080
    }
}
