/*
 * Defines register 64 as a writable ASCII string for the APN name, at most 32 characters long.
 */
namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
	public class GprsApnName : RegisterAsciiString
	{
		#region Overrides of Register

		public override byte Number { get { return 64; } }

		public override bool IsReadOnly { get { return false; } }

		public override byte MaxCharactersCount { get { return 32; } }
		#endregion
	}
}
