/*
 * Names SOLVODEX_NA_1 application error codes as byte values.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1
{
    public enum ApplicationErrorCodes : byte
    {
        UnknownCiField = 0x01,
        UnknownCField = 0x11,
        DataNotAvailable = 0x12,
        AccessViolation = 0x14,
        SizeError = 0x16,
        WrongEncryptionKey = 0x20,
        WrongConfH = 0x21,

        /// <summary>
        /// From here members rise by one: WrongCiField is 0xF2, WrongConfL 0xF3, and
        /// BootloaderVerificationErrror 0xFF, the largest byte.
        /// </summary>
        WrongLField = 0xF1,
        WrongCiField,
        WrongConfL,
        BootloaderPageReadOnly = 0xFE,
        BootloaderVerificationErrror
    }
}
