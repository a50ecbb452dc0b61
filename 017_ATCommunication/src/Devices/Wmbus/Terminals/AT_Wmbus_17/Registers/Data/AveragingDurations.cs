namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Data
{
    /// <summary>
    /// The only member. Zero is 10 s here, as it is in the SOLVODEX_NA_1 enum.
    /// </summary>
    public enum AveragingDurations : byte
    {
        Seconds10 = 0,
    }
}
