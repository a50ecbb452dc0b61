/*
 * Starts listening with the payload {1, 0, 0} and requires only an acknowledgement; Frame later
 * decodes the incoming listen frames without a CRC check.
 */
namespace AT.Communication.Protocols.BT1.Commands.Requests
{
    public class PsionCmdListienWmbus : CommandDataRequest
    {
        public override CommandCode Code { get { return CommandCode.PsionCmdListienWmbus; } }
        public override bool IsAcknowledgeRequired { get { return true; } }
        public override bool IsResponseRequired { get { return false; } }

        protected override byte[] OnEncode() {

            return new byte[] {1, 0, 0};
        }
    }
}
