/*
 * Codes 0x00–0x03 equal the digit count minus six: Digits8 is 0x02.
 */
namespace AT.Communication.Devices.MiveTro.Enums
{
	public enum MeterRange : byte { Digits6 = 0x00, Digits7 = 0x01, Digits8 = 0x02, Digits9 = 0x03 };
}
