/*
 * Defines register 10 as a writable little-endian 64-bit unsigned value and reports no parameters
 * from it.
 */
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
	public class DeviceEnergy : RegisterUInt64
	{
		#region Overrides of Register

		public override bool IsLittleEndian { get { return true; } }

		public override byte Number { get { return 10; } }

		public override bool IsReadOnly { get { return false; } }
		#endregion
	}
}
