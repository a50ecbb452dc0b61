/*
 * Names the Ultrimis event flags in one byte; bit 0x10 has no member.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.Ultrimis
{
    [Flags]
    public enum EventFlags : byte
    {
        Tamper = 0x01,
        BatteryLow = 0x02,
        Dry = 0x04,
        LackOfFlow = 0x08,
        
        Burst = 0x20,
        ReverseFlow = 0x40,
        Leak = 0x80
    }
}
