using System;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Data
{
    /// <summary>
    /// Bits lie in the low byte, bit 15 and bits 20, 22 and 23, so the int base type is required.
    /// Example: Leakage | MagneticField = 0x0A.
    /// </summary>
    [Flags]
    public enum ReadEventsFlags : int
    {
        /// <summary>
        /// Auto reset flag
        /// </summary>
        MinimumFlow = 0x80,

        /// <summary>
        /// Auto reset flag
        /// </summary>
        MaximumFlow = 0x40,

        /// <summary>
        /// Auto reset flag
        /// </summary>
        ReverseFlow = 0x20,

        /// <summary>
        /// Auto reset flag
        /// </summary>
        MeasurementWithoutChange = 0x10,

        /// <summary>
        /// Auto reset flag
        /// </summary>
        Leakage = 0x08,

        /// <summary>
        /// Auto reset flag
        /// </summary>
        DeviceRemoved = 0x04,

        /// <summary>
        /// Auto reset flag
        /// </summary>
        MagneticField = 0x02,

        /// <summary>
        /// Auto reset flag
        /// </summary>
        LowBatteryVoltage = 0x01,

        /// <summary>
        /// This is the first flag above the low byte. It and the later flags would not fit a byte
        /// base type.
        /// </summary>
        BatteryPowerOverflow = 0x8000,

        MaximumSpeedRotationExceeded = 0x400000,

        IncorrectTemperature = 0x800000,
        
        DeviceAccessError = 0x100000
    }
}
