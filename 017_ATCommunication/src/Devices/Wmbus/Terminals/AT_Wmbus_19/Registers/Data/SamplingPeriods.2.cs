/*
 * Only sampling period: code 0x00 for 125 ms, the default value.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Data
{
    #pragma warning disable 1591

    public enum SamplingPeriods : byte
    {
        Period125Ms = 0x00
    }

    #pragma warning restore 1591
}
