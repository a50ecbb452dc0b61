/*
 * EEPROM commands take 0x80–0xB0 and RAM commands 0xCE–0xFE, both in steps of 0x10, ordered as
 * read 16-bit, write 16-bit, write low byte, write high byte.
 */
namespace AT.Communication.Protocols.Danfoss
{
    public enum CommandCodes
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
