/*
 * Only pulse weight, 100 L per pulse, coded 0x04 as in OmsWatermeterPulseTypes.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Data
{
    #pragma warning disable 1591

    public enum WatermeterPulseTypes : byte
    {
        PULSE_100_L_PER_IMP = 0x04
    }

    #pragma warning restore 1591
}
