/*
 * Byte codes 0x00 to 0x03 for a counter range of 6 to 9 digits.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
	public enum MeterRanges : byte
	{
		Digits6 = 0x00,
		Digits7 = 0x01,
		Digits8 = 0x02,
		Digits9 = 0x03
	}
}
