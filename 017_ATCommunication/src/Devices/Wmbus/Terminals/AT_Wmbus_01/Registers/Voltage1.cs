/*
 * Converts one battery byte to volts by dividing by 21.1 and reports the result as the Battery1
 * parameter. Encoding multiplies back and truncates.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_07.Registers;
using Apt.Utils;
using Apt.Utils.Conversion;
using AT.Models.Parameters;
using Parameters = AT.Models.Parameters.Types;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_01.Registers
{
    public class Voltage1 : Voltages12
    {
        public override byte Length { get { return 1; } }

        public override byte Number { get { return 0x30; } }

        protected override decimal[] OnDecode(byte[] data)
        {
            // For example, byte 70 gives 70 / 21.1 ≈ 3.3175, which becomes 3.32 after Round(2).
            return new decimal[] { (data[0] / 21.1m).Round(2) };
        }

        protected override byte[] OnEncode(decimal[] value)
        {
            // At about 12.14 V and above the product exceeds 255, and the cast throws
            // OverflowException.
            return new byte[] { (byte)(value[0] * 21.10m) };
        }

        public override ParameterBase[] GetParameters()
		{
			return new ParameterBase[]
			{
				new Numeric(Parameters.Battery1, Value[0], null, Units.V)
			};
		}

		internal override bool HasInstantReadParameters
		{
			get
			{
				return true;
			}
		}
	}
}
