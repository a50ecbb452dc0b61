/*
 * Two profile hour codes: 0 named _00_00 and 1 named _23_59.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    public enum ProfileHour : byte
    {
        _00_00 = 0,
        _23_59 = 1,
    }
}
