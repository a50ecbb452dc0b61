/*
 * Defines register 23 as a single read-only byte; nothing else is overridden, so the base byte
 * handling applies.
 */
using AT.Communication.Registers;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
	public class DeviceBootloaderVersion : RegisterByte
	{
		#region Overrides of Register

		public override byte Number { get { return 23; } }

		public override bool IsReadOnly { get { return true; } }

		#endregion
	}
}
