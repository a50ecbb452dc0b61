/*
 * Packs a date into two bytes. The day sits in the low 5 bits of byte 0 and the month in the low 4
 * bits of byte 1. A 7-bit year offset from 2000 is split across the top 3 bits of byte 0 and the
 * high nibble of byte 1, so years 2000–2127 fit.
 */
using System;

using Apt.Utils;
using Apt.Utils.Conversion;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers
{
	public class Date : Register<DateTime>
	{
		public override byte Length
		{
			get { return 2; }
			set { }
		}

		public override byte Number
		{
			get { return 15; }
		}

		public override bool IsReadOnly
		{
			get { return false; }
		}

		protected override DateTime OnDecode(byte[] data)
		{
			var day = data[0] & 0x1f;
			var month = data[1] & 0x0f;
			var year = 2000 + (((data[0] >> 5) & 0x07) | ((data[1] & 0xf0) >> 1));

			// A zero day or month, or a day the month lacks, makes the DateTime constructor throw.
			return new DateTime(year, month, day);
		}

		protected override byte[] OnEncode(DateTime value)
		{
			var ret = new byte[2];
			ret[0] = ((byte)(value.Day & 0x1f));
			ret[1] = ((byte)(value.Month & 0x0f));

			var year = (byte)(value.Year - 2000);

			ret[0] = (byte)(ret[0] | ((year & 0x7) << 5));
			// Example: an offset of 24 puts 0 in the top bits of byte 0 and 0x18 << 1 = 0x30 in
			// byte 1. Decoding shifts 0x30 back to 0x18, and 2000 + 24 gives the year.
			ret[1] = (byte)(ret[1] | ((year & 0x78) << 1));

			return ret;
		}
	}
}
