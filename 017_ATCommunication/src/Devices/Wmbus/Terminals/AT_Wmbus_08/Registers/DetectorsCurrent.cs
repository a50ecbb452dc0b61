/*
 * Decodes the read-only four-byte register 0x31 into two decimals. Each comes from a low byte and
 * a high byte, is scaled by Multiplier and is rounded to one decimal place; writing is not
 * supported.
 */
using AT.Communication.Registers;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    public class DetectorsCurrent : Register<decimal[]>
    {
        public override byte Length { get { return 4; } set { } }
        public override byte Number { get { return 0x31; } }
        public override bool IsReadOnly { get { return true; } }
        protected override decimal[] OnDecode(byte[] data)
        {
            // Example: low byte 100 and high byte 0 give 100 × 0.228557 = 22.8557, which rounds to
            // 22.9.
            return new decimal[] { MathExtensions.Round((decimal)(data[1] * 255 + data[0]) * Multiplier, 1), MathExtensions.Round((decimal)(data[3] * 255 + data[2]) * Multiplier, 1) };
        }
        private const decimal Multiplier = 0.228557M;

        protected override byte[] OnEncode(decimal[] value)
        {
            throw new System.NotSupportedException();
        }
    }
}
