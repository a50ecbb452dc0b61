/*
 * Defines register 21 as a writable ASCII string field that holds at most 16 characters.
 */
namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
	public class Cnt2Uid : RegisterAsciiString
	{
		#region Overrides of Register

		public override byte Number { get { return 21; } }

		public override bool IsReadOnly { get { return false; } }

		public override byte MaxCharactersCount { get { return 16; } }
		#endregion
	}
}
