/*
 * Pulse weights in even steps: code 2k means 10^k litres per pulse, e.g. 0x04 is 100 L.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    public enum OmsWatermeterPulseTypes : byte
    {
        PULSE_1_L_PER_IMP = 0x00,
        PULSE_10_L_PER_IMP = 0x02,
        PULSE_100_L_PER_IMP = 0x04,
        PULSE_1000_L_PER_IMP = 0x06
    }
}
