/*
 * Tip lighting period codes: 0 is 5 µs, 1 is 10 µs.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    #pragma warning disable 1591

    public enum TipLightingPeriods : int
    {
        USeconds5 = 0,
        USeconds10 = 1
    }

    #pragma warning restore 1591
}
