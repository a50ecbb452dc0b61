/*
 * Only tip lighting period, 10 µs, coded 1 as in SOLVODEX_NA_1.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Data
{
    #pragma warning disable 1591

    public enum TipLightingPeriods : int
    {
        USeconds10 = 0x01
    }

    #pragma warning restore 1591
}
