/*
 * Reads the second battery byte as volts, dividing by 21.1, and publishes it as Battery2. Writing
 * multiplies by 21.1 and cuts off the fraction.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_07.Registers;
using Apt.Utils;
using Apt.Utils.Conversion;
using AT.Models.Parameters;
using Parameters = AT.Models.Parameters.Types;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_01.Registers
{
    public class Voltage2 : Voltages12
    {
        public override byte Length { get { return 1; } }

        public override byte Number { get { return 0x31; } }

        protected override decimal[] OnDecode(byte[] data)
        {
            // For example, byte 100 gives 100 / 21.1 ≈ 4.739, which is reported as 4.74.
            return new decimal[] { (data[0] / 21.1m).Round(2) };
        }

        protected override byte[] OnEncode(decimal[] value)
        {
            // The cast truncates, so 4.74 × 21.1 = 100.014 becomes byte 100, while products of 256
            // or more throw OverflowException.
            return new byte[] { (byte)(value[0] * 21.10m) };
        }

        public override ParameterBase[] GetParameters()
		{
			return new ParameterBase[]
			{
				new Numeric(Parameters.Battery2, Value[0], null, Units.V)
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
