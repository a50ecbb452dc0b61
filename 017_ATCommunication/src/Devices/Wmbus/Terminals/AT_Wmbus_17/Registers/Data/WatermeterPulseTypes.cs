namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Data
{
    /// <summary>
    /// The value 0x00 is 1 L per pulse and 0x02 is 10 L per pulse. These match the SOLVODEX_NA_1
    /// pulse codes.
    /// </summary>
    public enum WatermeterPulseTypes : byte
    {
        PULSE_1_L_PER_IMP = 0x00,
        PULSE_10_L_PER_IMP = 0x02,
    }
}
