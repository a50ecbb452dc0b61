namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Data
{
    /// <summary>
    /// Here 100 s is coded as 0, but in the SOLVODEX_NA_1 enum 0 means 10 s. Do not cast between the
    /// two.
    /// </summary>
    public enum AveragingDurations : byte
    {
        Seconds100 = 0,
    }
}
