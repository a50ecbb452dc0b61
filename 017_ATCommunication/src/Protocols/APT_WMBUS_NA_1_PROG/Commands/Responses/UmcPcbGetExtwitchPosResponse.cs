/*
 * Decodes a one-byte reply holding the single switch value Vs4.
 */
using System;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Responses
{
    public class UmcPcbGetExtwitchPosResponse : UfrmDataResponseBase
    {
        public Byte Vs4 { get; private set; }

        protected override void DecodeData(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            if (data.Length != 1)
                throw new ArgumentOutOfRangeException("Wrong data lenght");

            // The byte is stored unchanged; no range check is made.
            Vs4 = data[0];
        }
    }
}
