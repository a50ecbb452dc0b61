/*
 * Flags of a Ceris settings word; seven bits, 0x01 to 0x40, are named, with H1 and H2 flags
 * interleaved rather than grouped.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers.Data
{
    [Flags]
    public enum Settings : ushort
    {
        TurnOffSummerH1           = 0x01,
        TurnOffSummerH2           = 0x02,
        TurnOn1MonthAfterReadH1   = 0x04,
        TurnOn3DaysAfterReadH1    = 0x08,
        TurnOn6DaysAfterReadH2    = 0x10,
        SpecialFrameMonthAfterReadH1     = 0x20,
        TurnOnH1Every12Minutes    = 0x40
    }
}
