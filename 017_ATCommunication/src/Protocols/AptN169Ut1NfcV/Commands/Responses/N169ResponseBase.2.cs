/*
 * Base for responses whose OnDecode ignores the payload, so subclasses keep no fields from it.
 */
using System;
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.AptN169Ut1NfcV.Commands.Responses
{
    public abstract class N169ResponseBase : CommandDataResponse<Byte, Byte>
    {
        protected override void OnDecode(byte[] encodedData)
        {
             
        }
    }
}
