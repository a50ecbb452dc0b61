/*
 * Names Ceris operation codes in two ranges, 0xB2 to 0xB8 and 0xA0 to 0xA4; only HistoryMax lacks
 * a like-valued register code.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Enums
{
    public enum OperationCodes: byte
    {
        ConfigWrite = 0xB3,
        Bootloader = 0xB7,
        ClearAlarms = 0xB2,
        Sleep = 0xB8,

        ConfigRead = 0xA3,
        HistoryMax = 0xA2,
        Basic = 0xA0,
        Statistical = 0xA4,
        History = 0xA1
    }
}
