/*
 * Byte codes for meter events. Values 0x01–0x0C cover flow, leakage, tamper, battery and
 * temperature conditions, and 0x11–0x13 cover processor and program faults; bytes 0x0D–0x10 have
 * no member.
 */
namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Data
{
    public enum ResetEventsCodes : byte
    {
        MinimumFlow = 0x01,
        MaximumFlow = 0x02,
        ReverseFlow = 0x03,
        MeasurementWithoutChange = 0x04,
        Leakage = 0x05,
        DeviceRemoved = 0x06,
        MagneticField = 0x07,
        BatteryPowerOverflow = 0x08,
        IncorrectTemperature = 0x09,
        DeviceAccessError = 0x0A,
        LowBatteryVoltage = 0x0B,
        MaximumSpeedRotationExceeded = 0x0C,
        ProcessorReset = 0x11,
        ProgramError = 0x12,
        TipError = 0x13
    }
}
