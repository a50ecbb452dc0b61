/*
 * RAM 16-bit write request carrying an address and a value; the empty constructor serves
 * Frame.DecodeRequestData.
 */
using AT.Communication.Protocols.Danfoss.Data;

namespace AT.Communication.Protocols.Danfoss.Commands.Requests
{
	public class DanfossCmdRamWrite16Bit : DanfossRequestBase
	{
		#region Construtors
		public DanfossCmdRamWrite16Bit(byte address, ushort data)
			: base(address, data)
		{
		}

		public DanfossCmdRamWrite16Bit()
		{
		}
		#endregion	

		#region Public overriden properties
		public override CommandCodes Code
		{
			get { return CommandCodes.DanfossCmdRamWrite16Bit; }
		}
		#endregion
	}
}
