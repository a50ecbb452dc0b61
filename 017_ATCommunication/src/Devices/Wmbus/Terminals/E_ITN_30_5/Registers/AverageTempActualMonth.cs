/*
 * Stores the value as one signed byte counting halves. For example, 0xF5 decodes as -11 / 2 =
 * -5.5, and 21.5 encodes as 43. Encoding truncates the doubled value toward zero and throws
 * OverflowException outside -128..127.
 */
using Apt.Utils.Conversion;
using AT.Communication.Registers; 

namespace AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_5.Registers
{
    public class AverageTempActualMonth : E_ITN_30_51.Registers.AverageTempActualMonth
    {
        public override byte Length { get { return 1; } }

        protected override decimal OnDecode(byte[] data)
        {
            return (sbyte)data[0] / 2.0m;
        }

        protected override byte[] OnEncode(decimal value)
        {
            return new byte[]{ (byte)((sbyte)(value * 2.0m))};
        }
    }
}
