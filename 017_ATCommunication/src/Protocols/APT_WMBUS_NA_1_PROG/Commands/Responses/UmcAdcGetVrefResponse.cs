/*
 * Decodes a two-byte signed Vref reading and derives Vcc by dividing 5013504 by it.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Responses
{
    public class UmcAdcGetVrefResponse : UfrmDataResponseBase
    {
        public decimal Vcc { get; private set; }
        public Int16 Vref { get; private set; }

        protected override void DecodeData(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            if (data.Length != 2)
                throw new ArgumentException("");

            Vref = BitConverterExtension.ToInt16(data, 0, false);
            // Vref 2448 gives Vcc 2048. A Vref of 0 throws DivideByZeroException, and a negative
            // Vref gives a negative Vcc.
            Vcc = 5013504.00M/Vref;
        }
    }
}
