/*
 * Names the Uniflo_GxS event flags; 0x02, 0x40 and 0x80 match Uniflo_GxE, bit 0x01 has a different
 * name there, and only bit 0x10 has no member.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.Uniflo_GxS
{
    [Flags]
    public enum EventCodes : byte
    {
        SystemPowerPulseTempsensorError =   0x01,
        BatteryLow                      =   0x02,
        TempMin                         =   0x04,
        TempMax                         =   0x08,

        ValveLeakageFraudAttemptClockSyncError
                                        =   0x20,
        FlowMaxConsumption              =   0x40,
        MotorAdChargeError              =   0x80,
    }
}
