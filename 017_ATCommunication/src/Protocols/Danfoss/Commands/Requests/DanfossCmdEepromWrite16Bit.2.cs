/*
 * Carries an address and a 16-bit value. The empty constructor serves Frame.DecodeRequestData, and
 * DanfossRequestBase lays out the bytes and checks the CRC.
 */
using AT.Communication.Protocols.Danfoss.Data;

namespace AT.Communication.Protocols.Danfoss.Commands.Requests
{
	/// <summary>
	/// Write 16 bit data to eeprom
	/// </summary>
	public class DanfossCmdEepromWrite16Bit : DanfossRequestBase
	{
		#region Construtors
		public DanfossCmdEepromWrite16Bit(byte address, ushort dataToWrite)
			: base(address, dataToWrite)
		{
		}

		public DanfossCmdEepromWrite16Bit()
		{
		}
		#endregion		

		#region Public overriden properties
		public override CommandCodes Code
		{
			get { return CommandCodes.DanfossCmdEepromWrite16Bit; }
		}
		#endregion
	}
}
