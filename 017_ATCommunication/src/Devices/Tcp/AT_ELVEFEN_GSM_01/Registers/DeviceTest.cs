/*
 * Defines register 22 as four read-only raw bytes, with InitializeValue set to 0 and a length that
 * an empty setter keeps fixed at four.
 */
using AT.Communication.Registers;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
	public class DeviceTest : RegisterBytes
	{
		#region Overrides of Register

		public override byte Number { get { return 22; } }

		public override bool IsReadOnly { get { return true; } }

		public override byte InitializeValue { get { return 0; } }

		public override byte Length { get { return 4; } set { } }
		#endregion
	}
}
