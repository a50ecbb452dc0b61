/*
 * Requests the device status with three zero payload bytes; acknowledgement and response are
 * required, and the answer is decoded as Answers.PsionCmdStatus.
 */
namespace AT.Communication.Protocols.BT1.Commands.Requests
{
    public class PsionCmdStatus : CommandDataRequest
    {
        public override CommandCode Code { get { return CommandCode.PsionCmdStatus; } }
        public override bool IsAcknowledgeRequired { get { return true; } }
        public override bool IsResponseRequired { get { return true; } }
        protected override byte[] OnEncode() {
            return new byte[3];
        }
    }
}
