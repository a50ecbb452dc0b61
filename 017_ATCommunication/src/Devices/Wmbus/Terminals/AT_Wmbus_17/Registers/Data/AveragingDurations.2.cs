/*
 * Only averaging duration: code 0x00, also the enum's default value.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Data
{
    #pragma warning disable 1591

    public enum AveragingDurations : byte
    {
        Seconds10 = 0x00
    }

    #pragma warning restore 1591
}
