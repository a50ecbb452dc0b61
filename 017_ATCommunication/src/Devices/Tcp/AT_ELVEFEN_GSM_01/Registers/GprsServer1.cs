/*
 * Defines register 69 as a writable ASCII string for the first server, at most 32 characters long.
 */
namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
	public class GprsServer1 : RegisterAsciiString
	{

		#region Implementation of IRegister

		public override byte Number { get { return 69; } }

		public override bool IsReadOnly { get { return false; } }

		public override byte MaxCharactersCount { get { return 32; } }
		#endregion
	}
}
