/*
 * Stores register 22 as one writable byte, decoded as a decimal without scaling, with a default of
 * 1.
 */
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_01.Registers
{
    public class WorkHoursOff : Register<decimal>
    {
        public decimal DefaultValue
        {
            get { return 1; }
        }

        public override byte Length
        {
            get { return 1; }
            set { }
        }

        public override byte Number
        {
            get { return 22; }
        }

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
            // Casting decimal to byte drops any fraction: 2.9 is stored as 2. Values outside 0–255
            // throw OverflowException.
            return new[] {(byte) value};
        }
    }
}
