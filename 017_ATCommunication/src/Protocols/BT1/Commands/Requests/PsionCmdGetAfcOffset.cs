/*
 * Asks for the AFC offset with three zero payload bytes; both acknowledgement and response are
 * required, and the answer is decoded as Answers.PsionCmdGetAfcOffset.
 */
namespace AT.Communication.Protocols.BT1.Commands.Requests
{
    public class PsionCmdGetAfcOffset : CommandDataRequest
    {
        public override bool IsAcknowledgeRequired { get { return true; } }
        public override bool IsResponseRequired { get { return true; } }
		
		public override CommandCode Code { get { return CommandCode.PsionCmdGetAfcOffset; } }

        protected override byte[] OnEncode() {
            return new byte[3];
        }
    }
}
