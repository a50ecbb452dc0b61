/*
 * Names the Uniflo_GxE event flags; bits 0x04 to 0x20 have no member.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.Uniflo_GxE
{
    [Flags]
    public enum EventCodes : byte
    {
        SystemPowerPulseError = 0x01,
        BatteryLow = 0x02,
        FlowMaxConsumption = 0x40,
        MotorAdChargeError = 0x80,
    }
}
