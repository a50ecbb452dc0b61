/*
 * Decodes and encodes a 32-bit signed count in sign-and-magnitude form for the registers derived
 * from it. Bit 7 of byte 3 set means non-negative, and clear means negative.
 */
using System.Text;

using Apt.Utils;
using Apt.Utils.Conversion;
using Apt.Utils.Conversion;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers
{
	public abstract class ConditionOfConsumptionBase : Register<int>
	{
		public override int Value
		{
			get;
			protected set;
		}

		public override byte Length
		{
			get { return 4; }
		}

		protected override int OnDecode(byte[] data)
		{
			if ((data[3] & 128) != 0)
			{
				// The copy leaves the caller's buffer unchanged when the sign bit is stripped.
				var dCopy = ArrayExtension.Clone(data);
				dCopy[3] &= 127;

				return dCopy.ToInt32(0, false);
			}
			else
			{
				return -data.ToInt32(0, false);
			}
		}

		protected override byte[] OnEncode(int value)
		{
			var negative = value < 0;
			if (negative)
			{
				value = -value;
			}

			var ret = BitConverterExtension.GetBytes((uint)value, false);

			ret[3] |= (byte)(negative ? 0 : 0x80);

			return ret;
		}
	}
}
