/*
 * Code N means N+6 digits, e.g. 2 is Digits8.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    public enum MeterRanges : byte
    {
        Digits6 = 0,
        Digits7 = 1,
        Digits8 = 2,
        Digits9 = 3
    }
}
