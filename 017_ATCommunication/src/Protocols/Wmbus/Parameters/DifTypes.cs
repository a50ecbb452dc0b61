namespace AT.Communication.Protocols.Wmbus.Parameters
{
    /// <summary>
    /// Ordered to match the two-bit function field, 0 to 3.
    /// </summary>
    public enum FunctionFields
    {
        InstantaneousValue,
        MaximumValue,
        MinimumValue,
        ValueDuringErrState
    }

    /// <summary>
    /// Values are the low four bits of a DIF byte. The integer codes give their byte length
    /// directly: 0x01 is 1 byte, 0x04 is 4 bytes and 0x07 is 8 bytes. The BCD codes hold two digits
    /// per byte, so 0x0B (6 digits) is 3 bytes.
    /// </summary>
    public enum DataFieldTypes
    {
        DIF_NO_DATA = 0x00, // No data
        DIF_8_BIT_INTEGER = 0x01, // 8 Bit Integer
        DIF_16_BIT_INTEGER = 0x02, // 16 Bit Integer
        DIF_24_BIT_INTEGER = 0x03, // 24 Bit Integer
        DIF_32_BIT_INTEGER = 0x04, // 32 Bit Integer
        DIF_32_BIT_REAL = 0x05, // 32 Bit Real
        DIF_48_BIT_INTEGER = 0x06, // 48 Bit Integer
        DIF_64_BIT_INTEGER = 0x07, // 64 Bit Integer
        /// <summary>
        /// 0x08 and 0x0F carry no ordinary value of their own. 0x0D takes its length from the
        /// following length byte; see VariableLengthTypes.
        /// </summary>
        DIF_SELECTION_FOR_READOUT = 0x08, // Selection for Readout
        DIF_2_DIGIT_BCD = 0x09, // 2 digit BCD
        DIF_4_DIGIT_BCD = 0x0A, // 4 digit BCD
        DIF_6_DIGIT_BCD = 0x0B, // 6 digit BCD
        DIF_8_DIGIT_BCD = 0x0C, // 8 digit BCD
        DIF_VARIABLE_LENGTH = 0x0D, // variable length	
        DIF_12_DIGIT_BCD = 0x0E, // 12 digit BCD
        DIF_SPECIAL_FUNCTION = 0x0F// Special Functions
    };

    /// <summary>
    /// Every value ends in 0x0F, the special-function low nibble. Only the high nibble tells them
    /// apart, so compare the whole byte.
    /// </summary>
    public enum DifSpecialFunctions : byte
    {
        ManufactureSpecific = 0x0F,
        ManufactureSpecificMoreRecord = 0x1F,
        IdleFiller = 0x2F,
        Reserved0x3F = 0x3F,
        Reserved0x4F = 0x4F,
        Reserved0x5F = 0x5F,
        Reserved0x6F = 0x6F,
        GlobalReadoutRequest = 0x7F
    };
}
