namespace AT.Communication.Protocols.BT1.Commands.Data
{
    /// <summary>
    /// Codes 0 to 2 are sequential. ReadRegister is 0 and therefore the default value.
    /// </summary>
    public enum DeviceInstructionCodes : int
    {
        /// <summary>
        /// Прочитать регистр устройства
        /// </summary>
        ReadRegister = 0x00,

        /// <summary>
        /// Записать регистр устройства
        /// </summary>
        WriteRegister = 0x01,

        /// <summary>
        /// Сброс флагов ошибок
        /// </summary>
        ResetErrorsFlags = 0x02
    }
}
