/*
 * Register 0x06 holds a signed 16-bit fixed-point value with eight fraction bits. A raw 5376
 * decodes as 5376 / 256 = 21.0, and -128 decodes as -0.5. Encoding multiplies by 256 and
 * truncates, so 21.003 is sent as 5376, and results outside the short range throw
 * OverflowException.
 */
using System.Text;
using Apt.Utils.Conversion;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_51.Registers
{
    public class AverageTempActualMonth : Register<decimal>
    {
        public override byte Length { get { return 2; } set { ; } }
        public override byte Number { get { return 0x06; } }
        public override bool IsReadOnly { get { return true; } }

        protected override decimal OnDecode(byte[] data)
        {
            return (decimal)BitConverterExtension.ToInt16(data, 0, true) / 256.0m;
        }

        protected override byte[] OnEncode(decimal value)
        {
            return BitConverterExtension.GetBytes((short)(value * 256.0m), true);
        }
    }
}
