/*
 * Defines register 78 as a writable little-endian 64-bit unsigned count of sent bytes; register 79
 * holds the count of received bytes.
 */
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
	public class GprsTotalBytesSend : RegisterUInt64
	{
		#region Implementation of IRegister

		public override bool IsLittleEndian { get { return true; } }

		public override byte Number { get { return 78; } }

		public override bool IsReadOnly { get { return false; } }
		#endregion
	}
}
