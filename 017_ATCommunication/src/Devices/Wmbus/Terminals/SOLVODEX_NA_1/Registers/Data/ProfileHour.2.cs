/*
 * Profile hour codes: 0x00 for 00:00, 0x01 for 23:59.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    public enum ProfileHour : byte
    {
        _00_00 = 0x00,
        _23_59 = 0x01
    }
}
