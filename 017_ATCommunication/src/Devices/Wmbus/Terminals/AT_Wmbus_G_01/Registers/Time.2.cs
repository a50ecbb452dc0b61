/*
 * Decodes register 16 from bytes 0, 1 and 2 as seconds, minutes and hours, with byte 3 unused.
 * Encoding writes the machine's current local time of day from DateTime.Now in the same byte
 * order, followed by a zero byte.
 */
using System;

using Apt.Utils;
using Apt.Utils.Conversion;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers
{
	public class Time : Register<TimeSpan>
	{
		public override byte Length
		{
			get { return 4; }
			set { }
		}

		public override byte Number
		{
			get { return 16; }
		}

		public override bool IsReadOnly
		{
			get { return false; }
		}

		protected override TimeSpan OnDecode(byte[] data)
		{
			var ret = new TimeSpan(data[2], data[1], data[0]);

			return ret;
		}

		protected override byte[] OnEncode(TimeSpan value)
		{
			var time = DateTime.Now.TimeOfDay;

			return new[] { (byte)time.Seconds, (byte)time.Minutes, (byte)time.Hours, (byte)0 };
		}
	}
}
