/*
 * Answer to an EEPROM high-byte write; the byte constructor shifts its value into the upper half
 * of Data, so 0x12 becomes 0x1200 with a zero low byte.
 */
using AT.Communication.Protocols.Danfoss.Data;

namespace AT.Communication.Protocols.Danfoss.Commands.Answers
{
	public class DanfossCmdEepromWriteHighByte : DanfossAnswerBase
	{
		#region Construtors
		public DanfossCmdEepromWriteHighByte(StatusCodes status)
			: base(status)
		{
		}

		public DanfossCmdEepromWriteHighByte(StatusCodes status, byte data)
			: base(status, (short) (data << 8))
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
