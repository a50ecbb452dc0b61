/*
 * SOLVODEX_NA_1 averaging durations: code 0 is 10 s and code 1 is 100 s.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    public enum AveragingDurations : byte
    {
        Seconds10 = 0,
        Seconds100 = 1,
    }
}
