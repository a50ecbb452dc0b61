/*
 * Byte codes 0x00–0x07; declaration order differs from value order.
 */
namespace AT.Communication.Devices.MiveTro.Enums
{
	public enum Position: byte { Invalid = 0x00, _1_66 = 0x01, _5_00 = 0x02, _8_33 = 0x04, _3_33 = 0x03, _0_00 = 0x05, _6_66 = 0x06, NoReflection = 0x07 };
}
