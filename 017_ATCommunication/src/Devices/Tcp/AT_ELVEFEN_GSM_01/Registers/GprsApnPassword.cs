/*
 * Defines register 66 as a writable ASCII string for the APN password, at most 16 characters long.
 */
namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
	public class GprsApnPassword : RegisterAsciiString
	{
		#region Overrides of Register

		public override byte Number { get { return 66; } }

		public override bool IsReadOnly { get { return false; } }

		public override byte MaxCharactersCount { get { return 16; } }
		#endregion
	}
}
