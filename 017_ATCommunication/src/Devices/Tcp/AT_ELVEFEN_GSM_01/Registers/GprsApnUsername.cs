/*
 * Defines register 65 as a writable ASCII string for the APN username, at most 16 characters long.
 */
namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
	public class GprsApnUsername : RegisterAsciiString
	{
		#region Overrides of Register

		public override byte Number { get { return 65; } }

		public override bool IsReadOnly { get { return false; } }

		public override byte MaxCharactersCount { get { return 16; } }
		#endregion
	}
}
