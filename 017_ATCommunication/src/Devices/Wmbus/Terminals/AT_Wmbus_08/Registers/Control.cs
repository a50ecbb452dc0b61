/*
 * Maps register 0x36 to a flag held in bit 0x02 of its single byte. Decoding ignores every other
 * bit, so 0x03 and 0x02 both read as true, and encoding writes all other bits as zero.
 */
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
	public class Control : Register<bool>
	{
		public override byte Length { get { return 1; } set { } }
		public override byte Number { get { return 0x36; } }
		public override bool IsReadOnly { get { return false; } }

		protected override bool OnDecode(byte[] data)
		{
			return (data[0] & 0x02) > 0;
		}

		protected override byte[] OnEncode(bool value)
		{
			return new byte[] { (byte)(value ? 0x02 : 0x00) };
		}
	}
}
