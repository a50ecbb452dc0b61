/*
 * RAM low-byte write request; the byte goes into Data unchanged, so 0x34 becomes 0x0034.
 */
using AT.Communication.Protocols.Danfoss.Data;

namespace AT.Communication.Protocols.Danfoss.Commands.Requests
{
	public class DanfossCmdRamWriteLowByte : DanfossRequestBase
	{
		#region Construtors
		public DanfossCmdRamWriteLowByte(byte address, byte lowByte)
			: base(address, lowByte)
		{
		}

		public DanfossCmdRamWriteLowByte()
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
