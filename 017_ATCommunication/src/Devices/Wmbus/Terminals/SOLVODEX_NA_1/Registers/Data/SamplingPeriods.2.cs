/*
 * Code n means (n+1) × 125 ms, so Period500Ms is 3.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    public enum SamplingPeriods : byte
    {
        Period125Ms,
        Period250Ms,
        Period375Ms,
        Period500Ms
    }
}
