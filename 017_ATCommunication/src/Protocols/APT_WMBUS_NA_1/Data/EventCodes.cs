/*
 * Event codes numbered implicitly from MinimumFlow = 0 to HardwareError = 28; line order fixes
 * every value, so inserting a member renumbers all that follow.
 */
namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Data
{
    public enum EventCodes : byte
    {
        /// <summary>
        /// MinimumFlow is 0 here, 1 in ResetEventsCodes and 0x80 in ReadEventsFlags, so casting
        /// between these enums changes meaning.
        /// </summary>
        MinimumFlow,

        MaximumFlow,

        MaximumSpeedRotationExceeded,

        MeasurementWithoutChange,

        Leakage,

        DeviceRemoved,

        MagneticField,

        LowBatteryState,

        ReverseFlow,

        BatteryPowerOverflow,

        IncorrectTemperature,

        DeviceAccessError,

        ServiceEvent,
        
        ProcessorReset,

        ProgramError,
        
        TipError,
        MagneticFieldFlag,
        VersionChecksumError,
        LeakageFlag,
        OvercurrentFlag,
        EEPROMdataError,
        BatteryLow,
        MissingVoltage,
        SabotageFlag,
        BackflowFlag,
        OverflowFlag,
        RTCResetFlag,
        PowerFailure,
        HardwareError
    }
}
