/*
 * Maps register 77's four bytes to an IP address string. Byte order is reversed in both
 * directions, because the device holds the address in the opposite order to the one the conversion
 * helpers use.
 */
using System;
using System.Linq;
using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
	public class GprsLocalIpAddr : Register<string>
	{
		#region Overrides of Register

		public override byte Number { get { return 77; } }

		public override bool IsReadOnly { get { return false; } }

		public override byte Length { get { return 4;  } set { } }

		protected override string OnDecode(byte[] data)
		{
			// Reverses the caller's buffer in place before converting it.
			Array.Reverse(data);
			return BitConverterExtension.ToIpAddressString(data, 0);
		}

		protected override byte[] OnEncode(string value)
		{
			return BitConverterExtension.StringToIpAddressBytes(value).Reverse().ToArray();
		}
		#endregion
	}
}
