/*
 * Sequential event numbers 0x00 to 0x0F, not bit masks: MinimumFlow is 0x00 here but 0x0080 in
 * ReadEventsFlags.
 */
namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Data
{
    #pragma warning disable 1591

    public enum EventCodes : byte
    {
        MinimumFlow = 0x00,
        MaximumFlow = 0x01,
        MaximumSpeedRotationExceeded = 0x02,
        MeasurementWithoutChange = 0x03,
        Leakage = 0x04,
        DeviceRemoved = 0x05,
        MagneticField = 0x06,
        LowBatteryState = 0x07,
        ReverseFlow = 0x08,
        BatteryPowerOverflow = 0x09,
        IncorrectTemperature = 0x0A,
        DeviceAccessError = 0x0B,
        /// <summary>
        /// ServiceEvent, ProcessorReset, ProgramError and TipError have no matching ReadEventsFlags
        /// bit.
        /// </summary>
        ServiceEvent = 0x0C,
        ProcessorReset = 0x0D,
        ProgramError = 0x0E,
        TipError = 0x0F,
    }

    #pragma warning restore 1591
}
