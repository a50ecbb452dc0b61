/*
 * Defines register 79 as a writable little-endian 64-bit unsigned count of received bytes;
 * register 78 holds the count of sent bytes.
 */
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
	public class GprsTotalBytesRcvd : RegisterUInt64
	{
		#region Implementation of IRegister

		public override bool IsLittleEndian { get { return true; } }

		public override byte Number { get { return 79; } }

		public override bool IsReadOnly { get { return false; } }
		#endregion
	}
}
