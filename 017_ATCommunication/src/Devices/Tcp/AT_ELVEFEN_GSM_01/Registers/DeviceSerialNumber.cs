/*
 * Reads register 3, a read-only 32-bit serial number, and reports it as the device serial number
 * parameter.
 */
using AT.Communication.Registers;
using AT.Models.Parameters;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
	public class DeviceSerialNumber : RegisterUInt32
	{
		#region Overrides of Register

		/// <summary>
		/// This register is big-endian, unlike the little-endian counters, so bytes 00 00 01 00
		/// decode to 256.
		/// </summary>
		public override bool IsLittleEndian { get { return false; } }

		public override byte Number { get { return 3; } }

		public override bool IsReadOnly { get { return true; } }

		public override AT.Models.Parameters.ParameterBase[] GetParameters()
		{
			return new AT.Models.Parameters.ParameterBase[]
						{
							new AT.Models.Parameters.Numeric(AT.Models.Parameters.Types.DeviceSerialNumber, this.Value)
						};
		}

        internal override bool HasInstantReadParameters
        {
            get { return true; }
        }
		#endregion
	}
}
