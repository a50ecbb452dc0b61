/*
 * Defines register 57 as a writable error register using the base error handling; GsmErrors has
 * the same shape at register 37.
 */
using AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Data;
using AT.Models.Events;
using AT.Events;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
	public class GsmCurrentErrors : RegisterErrors
	{
		#region Overrides of Register

		public override byte Number { get { return 57; } }

		public override bool IsReadOnly { get { return false; } }
		#endregion
	}
}
