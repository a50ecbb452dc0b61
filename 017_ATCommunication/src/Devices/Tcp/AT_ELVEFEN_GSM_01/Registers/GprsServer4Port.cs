/*
 * Defines register 76 as a writable little-endian 16-bit port value that goes with the server
 * string in register 75.
 */
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
	public class GprsServer4Port : RegisterUInt16
	{
		#region Implementation of IRegister

		public override bool IsLittleEndian { get { return true; } }

		public override byte Number { get { return 76; } }

		public override bool IsReadOnly { get { return false; } }
		#endregion
	}
}
