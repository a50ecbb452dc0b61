/*
 * Pulse weights 0x00 and 0x02, matching the OmsWatermeterPulseTypes codes for 1 and 10 L.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Data
{
    #pragma warning disable 1591

    public enum WatermeterPulseTypes : byte
    {
        PULSE_1_L_PER_IMP = 0x00,
        PULSE_10_L_PER_IMP = 0x02
    }

    #pragma warning restore 1591
}
