/*
 * EEPROM low-byte write request; the byte goes into Data unchanged, so 0x34 becomes 0x0034 and the
 * high byte is zero.
 */
using AT.Communication.Protocols.Danfoss.Data;

namespace AT.Communication.Protocols.Danfoss.Commands.Requests
{
	public class DanfossCmdEepromWriteLowByte : DanfossRequestBase
	{
		#region Construtors
		public DanfossCmdEepromWriteLowByte(byte address, byte lowByte)
			: base(address, lowByte)
		{

		}

		public DanfossCmdEepromWriteLowByte()
		{
		}
		#endregion	

		#region Public properties
		#endregion	

		#region Public overriden properties
		public override CommandCodes Code
		{
			get { return CommandCodes.DanfossCmdEepromWriteLowByte; }
		}
		#endregion
	}
}
