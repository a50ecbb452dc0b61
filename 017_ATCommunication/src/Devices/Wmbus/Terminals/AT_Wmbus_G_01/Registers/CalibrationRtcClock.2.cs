/*
 * Stores an even calibration value from -62 to 62 in the first byte as sign and magnitude: bit 7
 * set means non-negative, the low 5 bits hold half the magnitude, and the second byte stays zero.
 */
using System;

using Apt.Utils;
using Apt.Utils.Conversion;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers
{
	public class CalibrationRtcClock : RegisterSByte
	{
		public override sbyte MinValue
		{
			get { return -62; }
		}

		public override sbyte MaxValue
		{
			get { return 62; }
		}

		public override byte Length
		{
			get { return 2; }
		}

		public override byte Number
		{
			get { return 18; }
		}

		public override bool IsReadOnly
		{
			get { return false; }
		}

		protected override sbyte OnDecode(byte[] data)
		{
			var posNeg = (data[0] & 0x80) != 0x00;

			// Only 5 bits are kept, so a decoded value never exceeds ±62, the MinValue and
			// MaxValue limits.
			var ret = (sbyte)(data[0] & 0x1f);

			if (!posNeg)
			{
				ret = (sbyte)-ret;
			}

			// Example: 0x05 has bit 7 clear, so it decodes to -5, then -5 * 2 = -10.
			return (sbyte)(ret * 2);
		}

		protected override byte[] OnEncode(sbyte value)
		{
			if ((MinValue > value) || (MaxValue < value))
			{
				throw new ArgumentOutOfRangeException(nameof(value), $"value {value} is out of range <{MinValue}, {MaxValue}>");
			}

			var ret = new byte[Length];

			if (value < 0)
			{
				value = (sbyte)-value;
			}
			else
			{
				ret[0] |= 0x80;
			}

			// Halving truncates, so 7 encodes as 0x83 and decodes back as 6, while 0 encodes as
			// 0x80.
			ret[0] |= (byte)(((value / 2)) & 0x1f);

			return ret;
		}
	}
}
