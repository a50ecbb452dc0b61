namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1
{
    /// <summary>
    /// Register numbers the procedures name; RegL (47) takes no space in a frame.
    /// </summary>
    public enum DeviceRegisters : byte
    {
        Volume = RegisterCodes.Volume,
        RegL = 47,
        CfgAesKey = RegisterCodes.CfgAesKey,
        CfgDiagnostic = RegisterCodes.CfgDiagnostic,
        CfgEvents = RegisterCodes.CfgEvents,
        CfgRegisters = RegisterCodes.CfgRegisters,
        Rtc = RegisterCodes.Clock
    }
}
