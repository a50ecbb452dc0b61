/*
 * Register 4 holds the device code as a writable little-endian 16-bit BCD value and reports the
 * decoded number as the device code parameter.
 */
using AT.Communication.Registers;
using AT.Models.Parameters;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
	/// <summary>
	/// In BCD each nibble holds one decimal digit, so two bytes carry up to four digits.
	/// </summary>
	public class DeviceCode : RegisterUInt16Bcd
	{
		#region Overrides of Register

		public override bool IsLittleEndian { get { return true; } }

		public override byte Number { get { return 4; } }

		public override bool IsReadOnly { get { return false; } }

		public override AT.Models.Parameters.ParameterBase[] GetParameters()
		{
		   return new AT.Models.Parameters.ParameterBase[] 
                { 
                    new AT.Models.Parameters.Numeric(Types.DeviceCode, this.Value)
                };
		}

        internal override bool HasInstantReadParameters
        {
            get { return true; }
        }
		#endregion
	}
}
