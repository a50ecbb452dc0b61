namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Data
{
    /// <summary>
    /// MinimumFlow is 1 and the members that follow count up to 12. ProcessorReset restarts at 17,
    /// so ProgramError is 18 and TipError is 19.
    /// </summary>
    public enum ResetEventsCodes : byte
    {
        MinimumFlow = 1,        

        MaximumFlow,

        ReverseFlow,

        MeasurementWithoutChange,

        Leakage,

        DeviceRemoved,

        MagneticField,

        BatteryPowerOverflow,

        IncorrectTemperature,

        DeviceAccessError,

        LowBatteryVoltage,

        MaximumSpeedRotationExceeded,

        /// <summary>
        /// Сбросить: счетчик сброса процессора
        /// </summary>
        ProcessorReset = 17,

        /// <summary>
        /// Сбросить: счетчик ошибок программного обеспечения
        /// </summary>
        ProgramError,

        /// <summary>
        /// Сбросить: счетчик ошибок датчика наклона
        /// </summary>
        TipError
    }
}
