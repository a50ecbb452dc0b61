/*
 * Builds the PsionCmdBreakAll request: a payload of three zero bytes that needs an acknowledgement
 * but no response.
 */
namespace AT.Communication.Protocols.BT1.Commands.Requests
{
    public class PsionCmdBreakAll : CommandDataRequest
    {
        public override CommandCode Code { get { return CommandCode.PsionCmdBreakAll; } } 
        public override bool IsAcknowledgeRequired { get { return true; } }
        public override bool IsResponseRequired { get { return false; } }

        protected override byte[] OnEncode() {
            return new byte[3];
        }
    }
}
