/*
 * Defines register 37 as a writable error register, built on the same base as GsmCurrentErrors at
 * register 57.
 */
using AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Data;
using AT.Models.Events;
using AT.Events;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
	public class GsmErrors : RegisterErrors
	{
		#region Overrides of Register

		public override byte Number { get { return 37; } }

		public override bool IsReadOnly { get { return false; } }
		#endregion
	}
}
