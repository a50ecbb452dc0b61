/*
 * The address constructor sets Data to 0, since a read carries no value. The empty constructor
 * lets Frame create the request before decoding fills in Address and Data.
 */
using AT.Communication.Protocols.Danfoss.Data;

namespace AT.Communication.Protocols.Danfoss.Commands.Requests
{
	/// <summary>
	/// Read 16 bit data from EEPROM
	/// </summary>
	public class DanfossCmdEepromRead16Bit : DanfossRequestBase
	{
		#region Construtors
		public DanfossCmdEepromRead16Bit(byte address)
			: base(address, 0)
		{
		}

		public DanfossCmdEepromRead16Bit()
		{
		}
		#endregion	

		#region Public overriden properties
		public override CommandCodes Code
		{
			get { return CommandCodes.DanfossCmdEepromRead16Bit; }
		}
		#endregion
	}
}
