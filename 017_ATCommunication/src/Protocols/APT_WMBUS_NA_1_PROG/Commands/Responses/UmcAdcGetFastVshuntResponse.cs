/*
 * Decodes two signed 16-bit readings, Vref and Vadc, and derives Vcc and Vshunt as ratios against
 * Vref, in decimal arithmetic.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Responses
{
    public class UmcAdcGetFastVshuntResponse : UfrmDataResponseBase
    {
        public decimal Vcc { get; private set; }
        public decimal Vshunt { get; private set; }
        public short Vref { get; private set; }
        public short Vadc { get; private set; }

        protected override void DecodeData(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            if (data.Length != 4)
                throw new ArgumentException("");

            Vref = BitConverterExtension.ToInt16(data, 0, false);
            Vadc = BitConverterExtension.ToInt16(data, 2, false);
            // Vcc falls as Vref rises; Vref 2048 gives 5013504 / 2048 = 2448. A Vref of 0 throws
            // DivideByZeroException.
            Vcc = 5013504.00M/Vref;
            // Multiplies before dividing, so with Vadc 512 and Vref 2048 the result is 1224 × 512
            // / 2048 = 306.
            Vshunt = 1224.0M*Vadc/Vref;
        }
    }
}
