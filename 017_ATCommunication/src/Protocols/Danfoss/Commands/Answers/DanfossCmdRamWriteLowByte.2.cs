/*
 * Answer to a RAM low-byte write; the byte constructor widens its value into Data unchanged, so
 * 0x34 becomes 0x0034 and the high byte is zero.
 */
using AT.Communication.Protocols.Danfoss.Data;

namespace AT.Communication.Protocols.Danfoss.Commands.Answers
{
	public class DanfossCmdRamWriteLowByte : DanfossAnswerBase
	{
		#region Construtors
		public DanfossCmdRamWriteLowByte(StatusCodes status)
			: base(status)
		{
		}

		public DanfossCmdRamWriteLowByte(StatusCodes status, byte data)
			: base(status, data)
		{
		}
		#endregion	

		#region Public overriden properties
		public override CommandCodes Code
		{
			get { return CommandCodes.DanfossCmdRamWriteLowByte; }
		}
		#endregion
	}
}
