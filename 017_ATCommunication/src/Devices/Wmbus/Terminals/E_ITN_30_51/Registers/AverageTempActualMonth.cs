/*
 * Declares register 6 as a read-only two-byte temperature in 1/256 steps: OnDecode reads a signed
 * 16-bit value with the endianness flag set and divides by 256, so 384 gives 1.5.
 */
using System;
using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_51.Registers
{
    public class AverageTempActualMonth : Register<decimal>
    {
        public override Byte Length
        {
            get
            {
                return 2; //Ilość danych do odkodowania i zakodowania. Jest częścią info z treści.
            }
            set
            {
            }
        }

        public override Byte Number
        {
            get
            {
                return 6;
            }
        }

        public override Boolean IsReadOnly
        {
            get
            {
                return true;
            }
        }

        protected override Decimal OnDecode(Byte[] data)
        {
            return data.ToInt16(0, true) / 256.0m;
        }

        protected override Byte[] OnEncode(Decimal value)
        {
            // Scaled values outside Int16, i.e. below -128 or from 128 up, make the cast throw
            // OverflowException; fractions finer than 1/256 are truncated.
            return ((Int16)(value * 256.0m)).GetBytes(true);
        }
    }
}
