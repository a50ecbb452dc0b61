/*
 * Converts a read-only two-byte raw reading into a temperature in degrees Celsius with a linear
 * formula. The result is published as an instant-read Temperature parameter, and encoding throws
 * NotSupportedException.
 */
using System;
using AT.Communication.Registers;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    public class Temperature : Register<Decimal>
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
                return 0x33; //51
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return true;
            }
        }

        protected override byte[] OnEncode(decimal value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// data[1] is the high byte. The arithmetic runs in double and is then converted to
        /// decimal, so raw 300 gives about 31.83.
        /// </summary>
        protected override Decimal OnDecode(Byte[] data)
        {
            //Tinternal =(measure?268.68)/0.9839
            return (Decimal)(((data[1] << 8 | data[0]) - 268.68) / 0.9839);
        }

        public override ParameterBase[] GetParameters()
        {
            return new ParameterBase[] { new Numeric(Types.Temperature, Value, null, Units.TempC, "1.1") };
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
