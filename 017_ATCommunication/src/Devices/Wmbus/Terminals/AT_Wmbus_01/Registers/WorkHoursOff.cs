/*
 * Stores a writable one-byte work-hours setting as a decimal. It reads the first byte and writes
 * back with a plain cast.
 */
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_01.Registers
{
    public class WorkHoursOff : Register<decimal>
    {
        public decimal DefaultValue
        {
            get
            {
                return 1;
            }
        }

        public override byte Length { get { return 1; } set { } }

        public override byte Number { get { return 0x16; } }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        protected override decimal OnDecode(byte[] data)
        {
            return data[0];
        }

        protected override byte[] OnEncode(decimal value)
        {
            // The cast drops fractions and throws OverflowException when the truncated value falls
            // outside 0 to 255.
            return new byte[] { (byte)value };
        }
    }
}
