/*
 * Read-only 6-byte date and time register decoded into DateTimeValue; encoding always throws
 * NotSupportedException.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Data;
using AT.Communication.Registers;
using AT.Models.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;
using DateTime = System.DateTime;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Bases
{
	public abstract class RegisterReadonlyDateTime : Register<DateTimeValue>
	{
		public override byte Length
		{
			get { return 6; }
			set { }
		}

		public override bool IsReadOnly
		{
			get { return true; }
		}

		protected override DateTimeValue OnDecode(byte[] data)
		{
			var result = new DateTimeValue();
			// A day byte of 0 marks an empty value and leaves DateAndTime null.
			if (data[3] == 0)
			{
				result.IsEmptyValue = true;
				return result;
			}

			// Bytes 0 to 5 hold second, minute, hour, day, month and the year offset from 2000;
			// bytes outside the calendar ranges make the DateTime constructor throw.
			result.DateAndTime = new DateTime(2000 + data[5], data[4], data[3], data[2], data[1], data[0]);
			return result;
		}

		protected override byte[] OnEncode(DateTimeValue value)
		{
			throw new NotSupportedException();
		}
	}
}
