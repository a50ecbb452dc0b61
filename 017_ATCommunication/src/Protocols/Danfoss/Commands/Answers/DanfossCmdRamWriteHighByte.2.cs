/*
 * Answer to a RAM high-byte write; the byte constructor shifts its value into the upper half of
 * Data, so 0x12 becomes 0x1200 and the low byte is zero.
 */
using AT.Communication.Protocols.Danfoss.Data;

namespace AT.Communication.Protocols.Danfoss.Commands.Answers
{
	public class DanfossCmdRamWriteHighByte : DanfossAnswerBase
	{
		#region Construtors
		public DanfossCmdRamWriteHighByte(StatusCodes status)
			: base(status)
		{
		}

		public DanfossCmdRamWriteHighByte(StatusCodes status, byte data)
			: base(status, (short)(data << 8))
		{
		}
		#endregion	

		#region Public overriden properties
		public override CommandCodes Code
		{
			get { return CommandCodes.DanfossCmdRamWriteHighByte; }
		}
		#endregion
	}
}
