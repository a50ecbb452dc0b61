/*
 * Flags of the Ceris configuration status byte; all eight bits are named.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers.Data
{
    [Flags]
    public enum ConfigurationStatus : byte
    {
        ClearAlarms             = 0x01,
        ResetCounters           = 0x02,
        UpdateTime              = 0x04,
        ThsiTrsi                = 0x08,
        AllowT1FrameProfileChange           = 0x10,
        /// <summary>
        /// Has the same value, 0x20, as DeviceStatus.NoCountingPeriod.
        /// </summary>
        NoCountingPeriod        = 0x20,
        ForceStart              = 0x40,
        UpdateCoefficients      = 0x80
    }
}
