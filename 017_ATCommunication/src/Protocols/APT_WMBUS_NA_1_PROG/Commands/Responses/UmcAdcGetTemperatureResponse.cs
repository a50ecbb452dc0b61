/*
 * Decodes a signed Vref and an unsigned Tadc reading and turns them into a temperature. It scales
 * Tadc against Vref and subtracts 273.15.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Responses
{
    public class UmcAdcGetTemperatureResponse : UfrmDataResponseBase
    {
        protected override void DecodeData(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            if (data.Length != 4)
                throw new ArgumentOutOfRangeException("Wrong data lenght");

            Vref = BitConverterExtension.ToInt16(data, 0, false);
            // Tadc is read unsigned, unlike Vref, so bytes 2–3 range from 0 to 65535.
            Tadc = BitConverterExtension.ToUInt16(data, 2, false);

            // With Tadc 1620 and Vref 4000 this gives 1224 × 1620 / 6480 = 306, and 306 − 273.15 =
            // 32.85. A Vref of 0 throws.
            Temp = ((1224M * Tadc) / (1.62M * Vref)) - 273.15M;
        }

        public UInt16 Tadc { get; private set; }
        public decimal Temp { get; private set; }
        public Int16 Vref { get; private set; }
    }
}
