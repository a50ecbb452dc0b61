/*
 * Defines register 67 as a writable little-endian 16-bit timeout value; no unit or parameter is
 * attached to it here.
 */
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
	public class GprsTransmissionTimeout : RegisterUInt16
	{
		#region Implementation of IRegister

		public override bool IsLittleEndian { get { return true; } }

		public override byte Number { get { return 67; } }

		public override bool IsReadOnly { get { return false; } }
		#endregion
	}
}
