/*
 * Uses a single signed byte in half steps instead of the inherited two-byte form. For example,
 * 0x2B decodes as 43 / 2 = 21.5, and -3.25 doubles to -6.5, which truncates to -6 and is sent as
 * 0xFA.
 */
using Apt.Utils.Conversion;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_5.Registers
{
    public class AverageTempPrevYear : E_ITN_30_51.Registers.AverageTempPrevYear
    {
        public override byte Length { get { return 1; } }

        protected override decimal OnDecode(byte[] data)
        {
            return (sbyte)data[0] / 2.0m;
        }

        protected override byte[] OnEncode(decimal value)
        {
            return new byte[] { (byte)((sbyte)(value * 2.0m)) };
        }
    }
}
