namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data
{
    #pragma warning disable 1591

    /// <summary>
    /// Same non-monotonic codes as the SOLVODEX_NA_1 Positions; _3_33 is 0x03 and _8_33 is 0x04.
    /// </summary>
    public enum Positions : byte
    {
        Invalid = 0x00,
        _1_66 = 0x01,
        _5_00 = 0x02,
        _8_33 = 0x04,
        _3_33 = 0x03,
        _0_00 = 0x05,
        _6_66 = 0x06,
        NoReflection = 0x07,
    }

    #pragma warning restore 1591
}
