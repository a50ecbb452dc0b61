/*
 * Register 0x05 uses the same 1/256 fixed-point scale in a signed 16-bit field. A raw 1280 decodes
 * as 5.0. Encoding -2.5 yields -640, and values at or beyond roughly ±128 overflow the short cast
 * and throw.
 */
using System.Text;
using Apt.Utils.Conversion;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_51.Registers
{
    public class AverageTempPrevYear : Register<decimal>
    {
        public override byte Length { get { return 2; } set { ; } }
        public override byte Number { get { return 0x05; } }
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
