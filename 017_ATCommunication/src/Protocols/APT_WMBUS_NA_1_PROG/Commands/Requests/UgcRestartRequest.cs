/*
 * Request UgcRestart, sent as the command byte alone. No response object is supplied, so
 * GetResponse stays null.
 */
using System;
namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Requests
{
    public class UgcRestartRequest : RequestBase
    {
        public override RequestTypes Type => RequestTypes.UgcRestart;

        protected override byte[] EncodeCommandData()
        {
            return new byte[] { };
        }
    }
}
