/*
 * Holds only code 0x04, the value SOLVODEX_NA_1 names PULSE_100_L_PER_IMP.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Data
{
    public enum WatermeterPulseTypes : byte
    {
        PULSE_100_L_PER_IMP = 0x04,
    }
}
