/*
 * Defines register 5 as a writable ASCII string for the device name, at most 32 characters long.
 */
namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
	public class DeviceName : RegisterAsciiString
	{
		#region Overrides of Register

		public override byte Number { get { return 5; } }

		public override bool IsReadOnly { get { return false; } }

		public override byte MaxCharactersCount { get { return 32; } }
		#endregion
	}
}
