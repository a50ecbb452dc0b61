/*
 * Decodes register 10 into Data.TimeRecords; encoding always throws NotSupportedException.
 */
using System;

using Apt.Utils;
using Apt.Utils.Conversion;
using Apt.Utils.Conversion;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers
{
	/// <summary>
	/// Six-byte register; decoding reuses bytes 4 and 5 and reads the word at offset 6 only when present.
	/// </summary>
	public class TimeRecords : Register<Data.TimeRecords>
	{
		public override byte Length
		{
			get { return 6; }
			set { }
		}

		public override byte Number
		{
			get { return 10; }
		}

		public override bool IsReadOnly
		{
			get { return false; }
		}

		protected override Data.TimeRecords OnDecode(byte[] data)
		{
			// Units differ by field: the word at offset 0 counts days, and the words at 2, 4 and 6
			// count minutes. For example, a word value of 90 at offset 2 gives an out-of-limits
			// time of 1 hour 30 minutes.
			return new Data.TimeRecords(
				workingTime: TimeSpan.FromDays(data.ToUInt16(0, false)),
				outOfLimitsTime: TimeSpan.FromMinutes(data.ToUInt16(2, false)),
				overloadTime: TimeSpan.FromMinutes(data.ToUInt16(4, false)),
				seriousErrTime: data.Length >= 8 ? TimeSpan.FromMinutes(data.ToUInt16(6, false)) : TimeSpan.Zero,
				batteryLifeTime: data[4],
				powerCount: data[5]
			);
		}

		protected override byte[] OnEncode(Data.TimeRecords value)
		{
			throw new NotSupportedException();
		}
	}
}
