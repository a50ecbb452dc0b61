/*
 * Maps register 51's single byte to GsmBandType and back by plain casts.
 */
using AT.Communication.Registers;
using AT.Models.Parameters;
using Apt.Utils.Conversion;
using AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers.Enums;
using AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Data;
using AT.Models.Events;
using AT.Events;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
	public class GsmBand : Register<GsmBandType>
	{
		#region Implementation of IRegister

		public override byte Number { get { return 51; } }

		public override bool IsReadOnly { get { return false; } }

		/// <summary>
		/// The length is fixed at one byte, and the setter ignores any assignment.
		/// </summary>
		public override byte Length { get { return 1; } set { } }

		protected override AT_ELVEFEN_GSM_01.Registers.Enums.GsmBandType OnDecode(byte[] data)
		{
			// The cast does not check the value, so a byte with no matching enum member still
			// decodes and encodes back unchanged.
			return (GsmBandType)data[0];
		}

		protected override byte[] OnEncode(AT_ELVEFEN_GSM_01.Registers.Enums.GsmBandType value)
		{
			return new byte[] { (byte)value };
		}
		#endregion
        	
	}
}
