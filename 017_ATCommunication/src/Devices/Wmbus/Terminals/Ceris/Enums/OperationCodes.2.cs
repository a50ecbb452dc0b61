namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Enums
{
    /// <summary>
    /// The read codes 160 to 164 match the frame codes in MelmerelAndCerisRegisterCodes; the 0xB*
    /// values are control operations.
    /// </summary>
    public enum OperationCodes : byte
    {
        ConfigWrite = 0xB3,
        Bootloader = 0xB7,
        ClearAlarms = 0xB2,
        Sleep = 0xB8,
        ConfigRead = 163,
        HistoryMax = 162,
        Basic = 160,
        Statistical = 164,
        History = 161,
    }
}
