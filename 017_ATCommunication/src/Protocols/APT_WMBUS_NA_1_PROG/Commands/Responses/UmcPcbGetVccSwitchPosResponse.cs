/*
 * Decodes a three-byte reply into three switch values, Vs1 to Vs3.
 */
using System;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Responses
{
    public class UmcPcbGetVccSwitchPosResponse : UfrmDataResponseBase
    {
        public Byte Vs1 { get; private set; }
        public Byte Vs2 { get; private set; }
        public Byte Vs3 { get; private set; }

        protected override void DecodeData(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            // Exactly three bytes, one per switch; any other length throws.
            if (data.Length != 3)
                throw new ArgumentOutOfRangeException("Wrong data lenght");

            // The byte order maps directly: index 0 to Vs1, index 1 to Vs2, index 2 to Vs3.
            Vs1 = data[0];
            Vs2 = data[1];
            Vs3 = data[2];
        }
    }
}
