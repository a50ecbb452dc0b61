/*
 * Binds the sign-and-magnitude decoding of ConditionOfConsumptionBase to the read-only 4-byte
 * register 13, whose length setter ignores assignments.
 */
using Apt.Utils;
using Apt.Utils.Conversion;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers
{
	public class ConditionOfConsumptionWithError : ConditionOfConsumptionBase
	{
		public override byte Length
		{
			get { return 4; }
			set { }
		}

		public override byte Number
		{
			get { return 13; }
		}

		public override bool IsReadOnly
		{
			get { return true; }
		}
	}
}
