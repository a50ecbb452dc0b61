/*
 * Position codes 0 to 7, each used once; Invalid is 0 and NoReflection the top code 7.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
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
