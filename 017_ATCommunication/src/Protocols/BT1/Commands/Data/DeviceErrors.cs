namespace AT.Communication.Protocols.BT1.Commands.Data
{
    /// <summary>
    /// NoErrors is 0. Codes 1 to 6 are sequential, not bits, so 3 is its own error and not 1 plus
    /// 2.
    /// </summary>
    public enum DeviceErrors : int
    {
        NoErrors = 0x00,

        // Неверный пин-код
        InvalidPinCode = 0x01,

        // Неверный код инструкции
        InvalidInstructionCode = 0x02,

        // Неверный номер регистра
        InvalidRegisterNumber = 0x03,

        // Неверное количество данных
        WrongDataAmount = 0x04,

        // Неверная контрольная сумма CRC
        InvalidCrc = 0x05,

        // Передано слишком много параметров
        TooManyParameters = 0x06
    }
}
