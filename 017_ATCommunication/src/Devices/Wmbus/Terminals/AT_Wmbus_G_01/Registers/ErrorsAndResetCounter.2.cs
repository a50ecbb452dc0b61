/*
 * Decodes the 8-byte read-only register 25 into eight single-byte values, byte 0 through byte 7,
 * in the order of the constructor's arguments. Encoding always throws NotSupportedException.
 */
using System;

using Apt.Utils;
using Apt.Utils.Conversion;
using Apt.Utils.Conversion;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers
{
	public class ErrorsAndResetCounter : Register<Data.ErrorsAndResetCounter>
	{
		public override byte Number
		{
			get { return 25; }
		}

		public override byte Length
		{
			get { return 8; }
			set { }
		}

		public override bool IsReadOnly
		{
			get { return true; }
		}

		protected override Data.ErrorsAndResetCounter OnDecode(byte[] data)
		{
			// Each byte is taken as is, so every value lies in 0–255.
			return new Data.ErrorsAndResetCounter(
				iCounter: data[0],
				iFlowErrCounter: data[1],
				iFlowTimeErrCounter: data[2],
				iTempErrCounter: data[3],
				iPowerErrCounter: data[4],
				key: data[5],
				road: data[6],
				bat: data[7]
			);
		}

		protected override byte[] OnEncode(Data.ErrorsAndResetCounter value)
		{
			throw new NotSupportedException();
		}
	}
}
