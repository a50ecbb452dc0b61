/*
 * RAM high-byte write request; the constructor shifts the byte into the upper half of Data, so
 * 0x12 becomes 0x1200.
 */
using AT.Communication.Protocols.Danfoss.Data;

namespace AT.Communication.Protocols.Danfoss.Commands.Requests
{
	public class DanfossCmdRamWriteHighByte : DanfossRequestBase
	{
		#region Construtors
		public DanfossCmdRamWriteHighByte(byte address, byte highByte)
			: base(address, (ushort) (highByte << 8))
		{
		}

		public DanfossCmdRamWriteHighByte()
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
