/*
 * Profile type byte: 0 for Mbus, 1 for Apa.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    public enum ProfileTypes : byte
    {
        Mbus = 0,
        Apa = 1
    }
}
