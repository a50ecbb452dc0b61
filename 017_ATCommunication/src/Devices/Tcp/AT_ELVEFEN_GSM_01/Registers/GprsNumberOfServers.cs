/*
 * Defines register 68 as a writable byte capped at 4, which matches the four server and port
 * register pairs.
 */
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
	public class GprsNumberOfServers : RegisterByte
	{
		#region Overrides of Register

		public override byte MaxValue { get { return 4; } }

		public override byte Number { get { return 68; } }

		public override bool IsReadOnly { get { return false; } }
		#endregion
	}
}
