/*
 * Each RAM code is its EEPROM counterpart plus 0x4E, e.g. Read16Bit 0x80 and 0xCE; both sets step
 * by 0x10.
 */
namespace AT.Communication.Protocols.Danfoss
{
    public enum CommandCodes : int
    {
        DanfossCmdEepromRead16Bit = 0x80,

        DanfossCmdEepromWrite16Bit = 0x90,

        DanfossCmdEepromWriteLowByte = 0xA0,

        DanfossCmdEepromWriteHighByte = 0xB0,

        DanfossCmdRamRead16Bit = 0xCE,

        DanfossCmdRamWrite16Bit = 0xDE,

        DanfossCmdRamWriteLowByte = 0xEE,

        DanfossCmdRamWriteHighByte = 0xFE
    }
}
