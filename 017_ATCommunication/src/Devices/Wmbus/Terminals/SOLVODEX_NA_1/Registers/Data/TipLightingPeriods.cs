/*
 * Two tip lighting codes: 0 named USeconds5 and 1 named USeconds10.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    public enum TipLightingPeriods
    {
        USeconds5 = 0,
        USeconds10 = 1,
    }
}
