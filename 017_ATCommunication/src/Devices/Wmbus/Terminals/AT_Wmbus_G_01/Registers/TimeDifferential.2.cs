using System;

using Apt.Utils;
using Apt.Utils.Conversion;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers
{
	public class TimeDifferential : Register<TimeSpan>
	{
		public override byte Length
		{
			get { return 4; }
			set { }
		}

		public override byte Number
		{
			get { return 17; }
		}

		public override bool IsReadOnly
		{
			get { return false; }
		}

		protected override TimeSpan OnDecode(byte[] data)
		{
			// A clear top bit in the hour byte means negative, as in the other sign-flagged
			// registers.
			var isPositive = (data[2] & 0x80) == 0;
			// The sign bit is masked off the hour byte before it is used.
			var ret = new TimeSpan(data[2] & 0x7F, data[1], data[0]);

			if (isPositive)
			{
				ret = -ret;
			}

			return ret;
		}

		protected override byte[] OnEncode(TimeSpan value)
		{
			var neg = value < TimeSpan.Zero;

			// Only the Hours, Minutes and Seconds components are written, and the sign flag goes
			// into bit 7 of the hour byte.
			return new[] { (byte)value.Duration().Seconds, (byte)value.Duration().Minutes, (byte)(value.Duration().Hours | (byte)(neg ? 0 : 0x80)), (byte)0x00 };
		}
	}
}
