/*
 * Holds only code 1, which the SOLVODEX_NA_1 set also names USeconds10.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Data
{
    public enum TipLightingPeriods
    {
        USeconds10 = 1,
    }
}
