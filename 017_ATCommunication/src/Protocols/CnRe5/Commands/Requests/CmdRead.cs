/*
 * Binary read request with no payload. Decoding ignores its bytes and encoding returns null, which
 * Frame counts as zero length, so only the command byte remains.
 */
using AT.Communication.Protocols.CnRe5.Commands;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.CnRe5.Commands.Requests
{
    public class CmdRead : CommandDataRequest<CommandCode>
    {
        public override CommandCode Code
        {
            get { return CommandCode.CmdRead; }
        }

        protected override void OnDecode(byte[] encodedData)
        {
        }

        protected override byte[] OnEncode()
        {
            return null;
        }
    }
}
