/*
 * Decodes two signed 16-bit readings, Vref and Vadc, and derives Vcc and Vshunt with the same
 * formulas as the fast variant.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Responses
{
    public class UmcAdcGetSlowVshuntResponse : UfrmDataResponseBase
    {
        public decimal Vcc { get; private set; }
        public decimal Vshunt { get; private set; }
        public Int16 Vref { get; private set; }
        public Int16 Vadc { get; private set; }

        protected override void DecodeData(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            if (data.Length != 4)
                throw new ArgumentException("");

            Vref = BitConverterExtension.ToInt16(data, 0, false);
            Vadc = BitConverterExtension.ToInt16(data, 2, false);
            // Vref 4096 gives 5013504 / 4096 = 1224. A Vref of 0 throws DivideByZeroException.
            Vcc = 5013504.00M / Vref;
            // Vadc 1024 with Vref 4096 gives 1224 × 1024 / 4096 = 306.
            Vshunt = 1224.0M * Vadc / Vref;
        }
    }

}
