/*
 * Maps the writable eight-byte register 0xB1 to a Schedule and leaves the whole byte layout to
 * Schedule's own Decode and Encode.
 */
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg
{
	public class CfgSchedule : Register<Schedule>
	{
		public override byte Length { get { return 8; } set { } }

		public override byte Number { get { return 0xB1; } }

		public override bool IsReadOnly { get { return false; } }

		protected override Schedule OnDecode(byte[] data)
		{
			var value = new Schedule();
			value.Decode(data);
			return value;
		}

		protected override byte[] OnEncode(Schedule value)
		{
			return value.Encode();
		}
	}
}
