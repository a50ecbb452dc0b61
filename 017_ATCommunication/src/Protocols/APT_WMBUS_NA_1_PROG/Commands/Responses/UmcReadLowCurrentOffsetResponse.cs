/*
 * Decodes a one-byte signed offset and exposes it divided by ten as a decimal.
 */
using System;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Responses
{
    public class UmcReadLowCurrentOffsetResponse : UfrmDataResponseBase
    {
        private SByte _lcOffset;

        public decimal IlOffsert { get; private set; }

        protected override void DecodeData(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            if (data.Length != 1)
                throw new ArgumentOutOfRangeException("Wrong data lenght");

            // The SByte cast makes bytes above 0x7F negative: 0xFB becomes −5.
            _lcOffset = (SByte)data[0];

            // Division by 10M keeps one decimal place: −5 gives −0.5 and 25 gives 2.5.
            IlOffsert = _lcOffset/10M;
        }
    }
}
