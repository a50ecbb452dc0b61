/*
 * Answer to a 16-bit EEPROM write, carrying a status and a 16-bit Data. Byte layout and CRC come
 * from DanfossAnswerBase, and Code gives the command byte.
 */
using AT.Communication.Protocols.Danfoss.Data;

namespace AT.Communication.Protocols.Danfoss.Commands.Answers
{
	public class DanfossCmdEepromWrite16Bit : DanfossAnswerBase
	{
		#region Construtors
		public DanfossCmdEepromWrite16Bit(StatusCodes status)
			: base(status)
		{
		}

		public DanfossCmdEepromWrite16Bit(StatusCodes status, short data)
			: base(status, data)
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
