/*
 * Read-only two-byte register 51, decoded into a temperature and exposed as one instant-read
 * parameter in degrees Celsius. Writing is not supported.
 */
using System;
using AT.Communication.Registers;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    public class Temperature : Register<decimal>
    {
        public override byte Length
        {
            get
            {
                return 2;
            }
            set
            {
            }
        }

        public override byte Number
        {
            get
            {
                return 51;
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return true;
            }
        }

        protected override decimal OnDecode(byte[] data)
        {
            // The bytes form a 16-bit value with data[1] as the high byte. The linear conversion
            // runs in double and is then cast to decimal. Example: bytes 0x50, 0x01 give 336, and
            // (336 - 268.68) / 0.9839 is about 68.42.
            return (decimal)((((data[1] << 8) | data[0]) - 268.68) / 0.9839);
        }

        protected override byte[] OnEncode(decimal value)
        {
            throw new NotSupportedException();
        }

        public override ParameterBase[] GetParameters()
        {
            return new[]
            {
                new Numeric(Types.Temperature, Value, Units: Units.DegreesCentigrade)
            };
        }

        internal override bool HasInstantReadParameters { get { return true; } }
    }
}
