/*
 * EEPROM high-byte write request; the constructor shifts the byte into the upper half of Data, so
 * 0x12 becomes 0x1200 and the low byte is zero.
 */
using AT.Communication.Protocols.Danfoss.Data;

namespace AT.Communication.Protocols.Danfoss.Commands.Requests
{
	public class DanfossCmdEepromWriteHighByte : DanfossRequestBase
	{
		#region Construtors
		public DanfossCmdEepromWriteHighByte(byte address, byte highByte)
			: base(address, (ushort) (highByte << 8))
		{
		}

		public DanfossCmdEepromWriteHighByte()
		{
		}
		#endregion	

		#region Public properties
		#endregion	

		#region Public overriden properties
		public override CommandCodes Code
		{
			get { return CommandCodes.DanfossCmdEepromWriteHighByte; }
		}
		#endregion
	}
}
