/*
 * Code N means (N+1) × 125 ms, e.g. 3 is 500 ms.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    public enum SamplingPeriods : byte
    {
        Period125Ms = 0,
        Period250Ms = 1,
        Period375Ms = 2,
        Period500Ms = 3,
    }
}
