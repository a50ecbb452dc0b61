/*
 * Profile format codes: Mbus is 0x00, Apa is 0x01.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    public enum ProfileTypes : byte
    {
        Mbus = 0x00,
        Apa = 0x01
    }
}
