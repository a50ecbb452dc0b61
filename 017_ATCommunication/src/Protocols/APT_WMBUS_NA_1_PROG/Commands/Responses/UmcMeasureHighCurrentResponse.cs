/*
 * Decodes two signed 16-bit readings and exposes only the derived Vcc and Vshunt. It uses the same
 * formulas as the ADC shunt replies.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Responses
{
    public class UmcMeasureHighCurrentResponse : UfrmDataResponseBase
    {
        /// <summary>
        /// Raw readings are kept private; only the values computed from them are public.
        /// </summary>
        private short _vref;
        private short _vadc;

        public decimal Vcc { get; private set; }
        public decimal Vshunt { get; private set; }


        protected override void DecodeData(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            if (data.Length != 4)
                throw new ArgumentOutOfRangeException("Wrong data lenght");
            
            _vref = BitConverterExtension.ToInt16(data, 0, false);
            _vadc = BitConverterExtension.ToInt16(data, 2, false);
            // Vref 2048 and Vadc 2048 give Vcc 2448 and Vshunt 1224. A Vref of 0 throws
            // DivideByZeroException.
            Vcc = 5013504.00M / _vref;
            Vshunt = 1224.0M * _vadc / _vref;
        }
    }
}
