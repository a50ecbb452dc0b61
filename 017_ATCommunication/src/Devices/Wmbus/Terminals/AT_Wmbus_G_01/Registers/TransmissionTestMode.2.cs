/*
 * Converts register 23 to and from Data.TransmissionTestMode, whose Tt, Tcnt and Td are 16-bit
 * words at offsets 0, 2 and 4. Decoding takes the words unchecked. Encoding rejects null, checks
 * each field against the MinValue and MaxValue bounds, and writes into a zeroed 58-byte buffer.
 */
using System;
using System.Text;

using Apt.Utils;
using Apt.Utils.Conversion;
using Apt.Utils.Conversion;
using AT.Communication.Registers;

using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers
{
	public class TransmissionTestMode : Register<Data.TransmissionTestMode>
	{
		public Data.TransmissionTestMode MaxValue
		{
			// Upper bounds are Tt 120, Tcnt 65535 (the largest 16-bit value) and Td 999.
			get { return new Data.TransmissionTestMode(120, 65535, 999); }
		}

		public Data.TransmissionTestMode MinValue
		{
			// Lower bounds are Tt 2, Tcnt 0 and Td 1; a fresh instance is built on every access.
			get { return new Data.TransmissionTestMode(2, 0, 1); }
		}

		public override byte Number
		{
			get { return 23; }
		}

		public override byte Length
		{
			get { return 58; }
			set { }
		}
		
		public override bool IsReadOnly
		{
			get { return false; }
		}

		protected override Data.TransmissionTestMode OnDecode(byte[] data)
		{
			return new Data.TransmissionTestMode
			(
				data.ToUInt16(0, false),
				data.ToUInt16(2, false),
				data.ToUInt16(4, false)
			);
		}

		protected override byte[] OnEncode(Data.TransmissionTestMode value)
		{
			if (value == null)
			{
				throw new ArgumentNullException(nameof(value));
			}

			if ((value.Tt > MaxValue.Tt) || (value.Tt < MinValue.Tt))
			{
				throw new ArgumentException($"Tt is out of range <{MinValue.Tt}, {MaxValue.Tt}>");
			}

			if ((value.Tcnt > MaxValue.Tcnt) || (value.Tcnt < MinValue.Tcnt))
			{
				throw new ArgumentException($"Tcnt is out of range <{MinValue.Tcnt}, {MaxValue.Tcnt}>");
			}

			if ((value.Td > MaxValue.Td) || (value.Td < MinValue.Td))
			{
				throw new ArgumentException($"Td is out of range <{MinValue.Td}, {MaxValue.Td}>");
			}

			// Only bytes 0–5 are written, so bytes 6–57 of the buffer go out as zeros.
			var ret = new byte[Length];
			BitConverterExtension.GetBytes((ushort)value.Tt, false, ret, 0);
			BitConverterExtension.GetBytes((ushort)value.Tcnt, false, ret, 2);
			BitConverterExtension.GetBytes((ushort)value.Td, false, ret, 4);

			return ret;
		}
	}
}
