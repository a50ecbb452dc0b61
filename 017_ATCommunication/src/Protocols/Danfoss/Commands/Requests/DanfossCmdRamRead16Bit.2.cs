/*
 * RAM read request; the address constructor sets Data to 0, and the empty constructor serves
 * Frame.DecodeRequestData.
 */
using AT.Communication.Protocols.Danfoss.Data;

namespace AT.Communication.Protocols.Danfoss.Commands.Requests
{
	public class DanfossCmdRamRead16Bit : DanfossRequestBase
	{
		#region Construtors
		public DanfossCmdRamRead16Bit(byte address)
			: base(address, 0)
		{
		}

		public DanfossCmdRamRead16Bit()
		{
		}
		#endregion	

		#region Public overriden properties
		public override CommandCodes Code
		{
			get { return CommandCodes.DanfossCmdRamRead16Bit; }
		}
		#endregion
	}
}
