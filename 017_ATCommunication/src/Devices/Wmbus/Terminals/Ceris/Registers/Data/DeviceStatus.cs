/*
 * Flags of the Ceris device status byte; bit 0x80 has no name.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers.Data
{
    [Flags]
    public enum DeviceStatus : byte
    {
        /// <summary>
        /// Seal, heat sink and accelerometer are 0x01, 0x02 and 0x04 here but 0x40, 0x20 and 0x80
        /// in MelmerelStatus, so a cast between them changes meaning.
        /// </summary>
        SealStatus                      = 0x01,
        HeatSinkStatus                  = 0x02,
        AccelerometerStatus             = 0x04,
        BatteryStatus                   = 0x08,
        FactoryParametersChanged        = 0x10,
        NoCountingPeriod                = 0x20,
        DeviceError                     = 0x40
    }
}
