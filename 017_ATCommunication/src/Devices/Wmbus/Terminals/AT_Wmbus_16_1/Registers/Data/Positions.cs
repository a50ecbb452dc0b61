namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data
{
    /// <summary>
    /// Same values as the SOLVODEX_NA_1 Positions. Declaration order is not numeric order, because
    /// _8_33 is 4.
    /// </summary>
    public enum Positions : byte
    {
        Invalid = 0,
        _1_66 = 1,
        _5_00 = 2,
        _8_33 = 4,
        _3_33 = 3,
        _0_00 = 5,
        _6_66 = 6,
        NoReflection = 7
    }
}
