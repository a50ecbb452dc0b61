/*
 * Decodes a one-byte register, number 48, as a battery voltage: raw / 21.1, rounded to two
 * decimals. For example, 74 gives 3.51. Encoding multiplies by 21.1 and truncates to a byte: 3.51
 * gives 74.061, then 74. The value is exposed as the Battery1 parameter in volts.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_07.Registers;
using AT.Models.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;
using ParameterTypes = AT.Models.Parameters.Types;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_01.Registers
{
    public class Voltage1 : Voltages12
    {
        public override byte Length
        {
            get { return 1; }
        }

        public override byte Number
        {
            get { return 48; }
        }

        protected override decimal[] OnDecode(byte[] data)
        {
            return new[] {((decimal) data[0]/21.1m).Round(2)};
        }

        protected override byte[] OnEncode(decimal[] value)
        {
            // The explicit decimal-to-byte conversion truncates the fraction. It throws
            // OverflowException when the product is outside 0–255.
            return new[] {(byte) (value[0]*21.10m)};
        }

        public override ParameterBase[] GetParameters()
        {
            return new ParameterBase[]
            {
                new Numeric(ParameterTypes.Battery1, Value[0],
                    unit: Units.Volts)
            };
        }

        internal override bool HasInstantReadParameters
        {
            get { return true; }
        }
    }
}
