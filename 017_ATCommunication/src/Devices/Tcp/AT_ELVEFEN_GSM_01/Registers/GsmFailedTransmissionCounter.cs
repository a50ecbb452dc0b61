/*
 * Defines register 55 as a writable little-endian 16-bit counter of failed transmissions, with no
 * parameter reporting.
 */
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
	public class GsmFailedTransmissionCounter : RegisterUInt16
	{
		#region Overrides of Register

		public override bool IsLittleEndian { get { return true; } }

		public override byte Number { get { return 55; } }

		public override bool IsReadOnly { get { return false; } }
		#endregion
	}
}
