/*
 * Exposes register 15 as a writable little-endian 32-bit counter and reports its value as a device
 * counter parameter.
 */
using AT.Communication.Registers;
using AT.Models.Parameters;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
	public class Cnt2 : RegisterUInt32
	{
		#region Overrides of Register

		public override bool IsLittleEndian { get { return true; } }

		public override byte Number { get { return 15; } }

		public override bool IsReadOnly { get { return false; } }

		public override AT.Models.Parameters.ParameterBase[] GetParameters()
		{
		   // The tag "2" keeps this value apart from Cnt1, which reports the same parameter type
		   // tagged "1".
		   return new AT.Models.Parameters.ParameterBase[] 
                { 
                    new AT.Models.Parameters.Numeric(Types.DeviceCounterValue, this.Value, "2")
                };
		}

		internal override bool HasInstantReadParameters { get { return true; } }
		#endregion
	}
}
