/*
 * Device type codes numbered 0x01 to 0x09 in sequence. Zero has no member, so a default DevCode
 * prints as 0.
 */
namespace AT.Communication.Protocols.AT_ELVEFEN_GSM_01RS.Commands.Enums
{
    public enum DevCode : byte
    {
        Elf = 0x01,
        LqmIii = 0x02,
        MbusConverter = 0x03,
        Multical601 = 0x04,
        Multical66C = 0x05,
        MulticalIii = 0x06,
        LandysGyr2Wr5 = 0x07,
        LandysGyrUh50 = 0x08,
        Multical602 = 0x09,
    }
}
