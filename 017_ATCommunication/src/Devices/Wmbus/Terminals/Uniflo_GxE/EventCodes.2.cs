/*
 * Event flags in a byte using bits 0x01, 0x02, 0x40 and 0x80; the bits between have no member.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.Uniflo_GxE
{
    #region Enums

    /// <summary>
    /// Event Codes
    /// </summary>
    [Flags]
    public enum EventCodes : byte
    {
        SystemPowerPulseError = 0x01,
        BatteryLow = 0x02,
        FlowMaxConsumption = 0x40,
        MotorAdChargeError = 0x80
    }
    #endregion
}
