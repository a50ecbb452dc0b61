/*
 * Reads the 2-byte read-only register 8 as a 16-bit count of days, so a word value of 3 becomes a
 * three-day TimeSpan. Encoding always throws NotSupportedException.
 */
using System;

using Apt.Utils;
using Apt.Utils.Conversion;
using Apt.Utils.Conversion;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers
{
	public class WorkTime : Register<TimeSpan>
	{
		public override byte Length
		{
			get { return 2; }
			set { }
		}

		public override byte Number
		{
			get { return 8; }
		}

		public override bool IsReadOnly
		{
			get { return true; }
		}

		protected override TimeSpan OnDecode(byte[] data)
		{
			return TimeSpan.FromDays(data.ToUInt16(false));
		}

		protected override byte[] OnEncode(TimeSpan value)
		{
			throw new NotSupportedException();
		}
	}
}
