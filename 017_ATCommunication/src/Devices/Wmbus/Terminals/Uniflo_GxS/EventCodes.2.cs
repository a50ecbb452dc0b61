/*
 * Event flags in a byte; bits 0x02, 0x40 and 0x80 carry the same names as in Uniflo_GxE, and only
 * 0x10 has no member.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.Uniflo_GxS
{
    #region Enums

    /// <summary>
    /// Event Codes
    /// </summary>
    [Flags]
    public enum EventCodes : byte
    {
        SystemPowerPulseTempsensorError = 0x01,
        BatteryLow = 0x02,
        TempMin = 0x04,
        TempMax = 0x08,
        ValveLeakageFraudAttemptClockSyncError = 0x20,
        FlowMaxConsumption = 0x40,
        MotorAdChargeError = 0x80
    }
    #endregion
}
