/*
 * Decodes the read-only three-byte register 0x39 into three decimals, one per byte, and rejects
 * writing.
 */
using AT.Communication.Registers;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    public class DetectorsDiagnostics : Register<decimal[]>
    {
        public override byte Length { get { return 3; } set { } }
        public override byte Number { get { return 0x39; } }
        public override bool IsReadOnly { get { return true; } }
        protected override decimal[] OnDecode(byte[] data)
        {
            return new decimal[] { DecodeReflection(data[0]), DecodeReflection(data[1]), DecodeReflection(data[2]) };
        }

        protected override byte[] OnEncode(decimal[] value)
        {
            throw new System.NotSupportedException();
        }

        private decimal DecodeReflection(byte data)
        {
            // Each step of the byte lowers the result from 20 by 2.5: a byte of 0 gives 20, 4
            // gives 10, and bytes above 8 give negative values.
            return 20M - data * 2.5M;
        }
    }
}
