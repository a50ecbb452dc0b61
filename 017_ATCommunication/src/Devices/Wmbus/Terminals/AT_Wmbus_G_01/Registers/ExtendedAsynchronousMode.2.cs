/*
 * Converts the 8-byte register 24 to and from a Data.ExtendedAsynchronousMode. Ak and Ad are
 * 16-bit words at offsets 0 and 2, followed by start hour, start minute, stop hour and stop minute
 * in bytes 4–7. Decoding takes the bytes unchecked. Encoding checks each field against MinValue
 * and MaxValue in turn and throws on the first one out of range.
 */
using System;
using System.Text;

using Apt.Utils;
using Apt.Utils.Conversion;
using Apt.Utils.Conversion;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers
{
	public class ExtendedAsynchronousMode : Register<Data.ExtendedAsynchronousMode>
	{
		/// <summary>
		/// Lower limits are Ak 0, Ad 1, and 0 for every hour and minute; a new instance is built on
		/// each access.
		/// </summary>
		public Data.ExtendedAsynchronousMode MinValue
		{
			get { return new Data.ExtendedAsynchronousMode(0, 1, 0, 0, 0, 0); }
		}

		/// <summary>
		/// Upper limits are Ak 99, Ad 999, 23 for both hours and 59 for both minutes.
		/// </summary>
		public Data.ExtendedAsynchronousMode MaxValue
		{
			get { return new Data.ExtendedAsynchronousMode(99, 999, 23, 59, 23, 59); }
		}

		public override byte Length
		{
			get { return 8; }
			set { }
		}

		public override byte Number
		{
			get { return 24; }
		}

		public override bool IsReadOnly
		{
			get { return false; }
		}

		protected override Data.ExtendedAsynchronousMode OnDecode(byte[] data)
		{
			return new Data.ExtendedAsynchronousMode
			(
				data.ToUInt16(0, false),
				data.ToUInt16(2, false),
				data[4],
				data[5],
				data[6],
				data[7]
			);
		}

		protected override byte[] OnEncode(Data.ExtendedAsynchronousMode value)
		{
			if (value == null)
			{
				throw new ArgumentNullException(nameof(value));
			}

			if ((value.Ak > MaxValue.Ak) || (value.Ak < MinValue.Ak))
			{
				throw new ArgumentException($"Ak is out of range <{MinValue.Ak}, {MaxValue.Ak}>");
			}

			// An Ad of 0 fails here, since its lower limit is 1.
			if ((value.Ad > MaxValue.Ad) || (value.Ad < MinValue.Ad))
			{
				throw new ArgumentException($"Ad is out of range <{MinValue.Ad}, {MaxValue.Ad}>");
			}

			if ((value.StHour > MaxValue.StHour) || (value.StHour < MinValue.StHour))
			{
				throw new ArgumentException($"StHour is out of range <{MinValue.StHour}, {MaxValue.StHour}>");
			}

			if ((value.StMinute > MaxValue.StMinute) || (value.StMinute < MinValue.StMinute))
			{
				throw new ArgumentException($"StMinute is out of range <{MinValue.StMinute}, {MaxValue.StMinute}>");
			}

			if ((value.SpHour > MaxValue.SpHour) || (value.SpHour < MinValue.SpHour))
			{
				throw new ArgumentException($"SpHour is out of range <{MinValue.SpHour}, {MaxValue.SpHour}>");
			}

			if ((value.SpMinute > MaxValue.SpMinute) || (value.SpMinute < MinValue.SpMinute))
			{
				throw new ArgumentException($"SpMinute is out of range <{MinValue.SpMinute}, {MaxValue.SpMinute}>");
			}

			// The buffer takes its size from Length, and the writes below fill all 8 bytes.
			var ret = new byte[Length];
			BitConverterExtension.GetBytes(value.Ak, false, ret, 0);
			BitConverterExtension.GetBytes(value.Ad, false, ret, 2);
			ret[4] = value.StHour;
			ret[5] = value.StMinute;
			ret[6] = value.SpHour;
			ret[7] = value.SpMinute;

			return ret;
		}
	}
}
