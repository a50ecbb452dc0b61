/*
 * Holds only code 1; code 0, USeconds5 in SOLVODEX_NA_1, has no member.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Data
{
    public enum TipLightingPeriods
    {
        USeconds10 = 1,
    }
}
