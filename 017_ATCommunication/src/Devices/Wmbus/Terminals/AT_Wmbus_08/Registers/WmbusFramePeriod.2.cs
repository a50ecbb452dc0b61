/*
 * Writable 2-byte register 16 that holds a frame period in quarter seconds, allowed from 1 to
 * 16383 seconds, with a default of 60.
 */
using System;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using Apt.Utils;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
	 public class WmbusFramePeriod : Register<TimeSpan>
	{
		public TimeSpan MaxValue
		{
			get { return TimeSpan.FromSeconds(16383); }
		}

		public TimeSpan MinValue
		{
			get { return TimeSpan.FromSeconds(1); }
		}

		public TimeSpan DefaultValue
		{
			get { return TimeSpan.FromSeconds(60); }
		}

		public override byte Length
		{
			get { return 2; }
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
			return TimeSpan.FromSeconds(BitConverterExtension.ToUInt16(data, 0)/4.0);
		}

		protected override byte[] OnEncode(TimeSpan value)
		{
			if (value < MinValue || value > MaxValue)
				throw new ArgumentOutOfRangeException("value", String.Format("value must be in range <{0}, {1}>", MinValue, MaxValue));
			// 60 seconds is written as 240 and 16383 as 65532, inside the ushort range; the cast
			// drops fractions, so 1.3 seconds becomes 5 and decodes as 1.25.
			return BitConverterExtension.GetBytes((ushort)(value.TotalSeconds*4));
		}
	}
}
