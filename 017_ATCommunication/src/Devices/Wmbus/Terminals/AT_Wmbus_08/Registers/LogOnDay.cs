/*
 * Stores the monthly logging day in one writable byte, where 0xFF means the last day of the month
 * and any other value is the day number.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
	public class LogOnDay : Register<LogDay>
	{
		public LogDay DefaultValue => new LogDay { LastMonthDay = true };

		public byte MaxValue => 28;

		public byte MinValue => 01;

		public override byte Length { get { return 1; } set { } }

		public override byte Number { get { return 22; } }

		public override bool IsReadOnly { get { return false; } }

		protected override LogDay OnDecode(byte[] data)
		{
			// Decoding accepts any byte other than 0xFF as a day, without the 1 to 28 check that
			// encoding applies.
			return data[0] == 0xFF ? new LogDay { LastMonthDay = true } : new LogDay { DayOfMonth = data[0] };
		}

		protected override byte[] OnEncode(LogDay value)
		{
			// LastMonthDay takes precedence over any DayOfMonth set on the same value.
			if (value.LastMonthDay)
				return new byte[] { 0xFF };

			if (value.DayOfMonth < MinValue || value.DayOfMonth > MaxValue)
				throw new ArgumentOutOfRangeException("value", string.Format("value must be in range <{0}, {1}>", MinValue, MaxValue));

			return new[] { value.DayOfMonth.Value };
		}
	}
}
