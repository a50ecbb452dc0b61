/*
 * Converts the 8-byte register 2 to and from a Data.BasicOmsConfiguration. The layout is a 16-bit
 * flag word of WmbusParameters at offset 0, the settlement day at 2, the hour at 3 and three
 * thresholds at 4–6. Decoding accepts any bytes. Encoding rejects a null value, and it rejects a
 * day outside 1–28 unless the settlement day is flagged as last day, which is written as 0.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;

using Apt.Utils;
using Apt.Utils.Conversion;
using Apt.Utils.Conversion;
using AT.Communication.Registers;

using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers
{
	public class BasicOmsConfiguration : Register<Data.BasicOmsConfiguration>
	{
		public override byte Length
		{
			get { return 8; }
			set { }
		}
		public override byte Number
		{
			get { return 2; }
		}

		public override bool IsReadOnly
		{
			get { return false; }
		}

		protected override Data.BasicOmsConfiguration OnDecode(byte[] data)
		{
			var wmbusFlags = EnumExtensionT<WmbusParameters>.GetValues(data.ToUInt16(0, false)).ToList();

			var day = data[2];
			// The second argument is true when the byte is 0 or 29–31: for example, 30 gives true
			// and 15 gives false.
			var accDay = new SettelmentDay(day, (day == 0) || (day >= 29 && day <= 31));

			return new Data.BasicOmsConfiguration
			(
				wmb: new HashSet<WmbusParameters>(wmbusFlags),
				accDay: accDay,
				accHour: data[3],
				alarm1StThreshold: data[4],
				alarm2NdThreshold: data[5],
				blkThreshold: data[6]
			);
		}

		protected override byte[] OnEncode(Data.BasicOmsConfiguration value)
		{
			if (value == null)
			{
				throw new ArgumentNullException(nameof(value));
			}

			// Byte 7 is never written, so it stays zero.
			var ret = new byte[Length];

			BitConverterExtension.GetBytes(EnumExtensionT<WmbusParameters>.ToUInt16(value.WmbussContent), false, ret, 0);

			if (value.AcDay.LastDaty)
			{
				ret[2] = 0;
			}
			else if ((value.AcDay.Day == null) || (value.AcDay.Day < 1 || value.AcDay.Day > 28))
			{
				throw new ArgumentException("Day is out of range <1, 28>");
			}
			else
			{
				ret[2] = value.AcDay.Day.Value;
			}

			ret[3] = value.AccHour;

			ret[4] = value.Alarm1StThreshold;
			ret[5] = value.Alarm2NdThreshold;
			ret[6] = value.BlkThreshold;

			return ret;
		}
	}
}
