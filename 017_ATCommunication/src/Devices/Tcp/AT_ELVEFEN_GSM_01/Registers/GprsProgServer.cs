/*
 * Defines register 80 as a writable ASCII string for the programming server, at most 32 characters
 * long.
 */
namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
	public class GprsProgServer : RegisterAsciiString
	{
		#region Overrides of Register

		public override byte Number { get { return 80; } }

		public override bool IsReadOnly { get { return false; } }

		public override byte MaxCharactersCount { get { return 32; } }
		#endregion
	}
}
