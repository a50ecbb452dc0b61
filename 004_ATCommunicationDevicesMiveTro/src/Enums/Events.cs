/*
 * Flag set of device events, one bit each, from MagneticField at bit 0 to LegalizationRequired at
 * bit 17. OR combines them, so NoFlow | WaterLeakage is 0x88, and zero means no event.
 */
using System;

namespace AT.Communication.Devices.MiveTro.Enums
{
    [Flags]
    public enum Events : int
    {
        MagneticField = 0x00000001,
        StrongLighting = 0x00000002,
        DeviceRemoved = 0x00000004,
        NoFlow = 0x00000008,
        MinFlow = 0x00000010,
        MaxFlow = 0x00000020,
        ReverseFlow = 0x00000040,
        WaterLeakage = 0x00000080,
        ProcessorReset = 0x00000100,
        TipError = 0x00000200,
        LowBatteryVoltage = 0x00000400,
        WorkingTimeExceedBatteryLife = 0x00000800,
        BatteryPowerOverflow = 0x00001000,
        InvalidProcessorRegisterValue = 0x00002000,
        AccessError = 0x00004000,
        MinimumTemperatureExceeded = 0x00008000,
        MaximumTemperatureExceeded = 0x00010000,
        LegalizationRequired = 0x00020000,
    }
}
