/*
 * Holds only code 0, 125 ms, as in the SOLVODEX_NA_1 set.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Data
{
    public enum SamplingPeriods : byte
    {
        Period125Ms = 0,
    }
}
