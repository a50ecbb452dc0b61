/*
 * Base for NFC-V responses. Decoding reads no payload fields, and encoding throws
 * NotSupportedException.
 */
using System;
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.AptN169Ut1NfcV.Commands.Responses
{
    public abstract class N169ResponseBase : CommandDataResponse<byte,byte>
    {
        //Response implementation
        protected override void OnDecode(byte[] encodedData)
        {
        }

        protected override byte[] OnEncode()
        {
            throw new NotSupportedException();
        }
    }
}
