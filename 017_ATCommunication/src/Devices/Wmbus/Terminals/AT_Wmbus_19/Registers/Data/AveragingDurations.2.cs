/*
 * Only averaging duration, 100 seconds, coded 0x00 as the default.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Data
{
    #pragma warning disable 1591

    public enum AveragingDurations : byte
    {
        Seconds100 = 0x00
    }

    #pragma warning restore 1591
}
