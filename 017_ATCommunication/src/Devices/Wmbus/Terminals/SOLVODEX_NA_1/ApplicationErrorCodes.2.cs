/*
 * Byte codes in groups: 0x01 and 0x11 to 0x16, encryption codes at 0x20 to 0x21, 0xF1 to 0xF3, and
 * bootloader codes at 0xFE to 0xFF. Other bytes cast to unnamed values.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1
{
	/// <summary>
	/// Kody błędów zwracanych w poleceniu APPLICATION ERROR
	/// </summary>
	public enum ApplicationErrorCodes : byte
	{
		UnknownCiField = 0x01,
		UnknownCField = 0X11,
		DataNotAvailable = 0X12,
		AccessViolation = 0X14,
		SizeError = 0X16,
		WrongEncryptionKey = 0X20,
		WrongConfH = 0X21,
		WrongLField = 0xF1,
		WrongCiField = 0xF2,
		WrongConfL = 0XF3,
		BootloaderPageReadOnly = 0xFE,
		BootloaderVerificationErrror = 0xFF,
	}
}
