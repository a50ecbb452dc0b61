/*
 * Defines register 71 as a writable ASCII string for the second server, at most 32 characters
 * long.
 */
namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
	public class GprsServer2 : RegisterAsciiString
	{

		#region Implementation of IRegister

		public override byte Number { get { return 71; } }

		public override bool IsReadOnly { get { return false; } }
		public override byte MaxCharactersCount { get { return 32; } }
		#endregion
	}
}
