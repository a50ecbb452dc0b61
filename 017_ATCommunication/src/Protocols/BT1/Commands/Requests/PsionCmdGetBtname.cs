/*
 * Asks for the name decoded by Answers.PsionCmdGetBtname, with a payload of three zero bytes and
 * both acknowledgement and response required; the Sw and Hw passed to the constructor are kept as
 * properties.
 */
namespace AT.Communication.Protocols.BT1.Commands.Requests
{
    public class PsionCmdGetBtname : CommandDataRequest
    {
        public PsionCmdGetBtname(byte sw, byte hw) {
            Sw = sw;
            Hw = hw;
        }
        public override CommandCode Code { get { return CommandCode.PsionCmdGetBtname; } }


        public byte Sw { get; private set; }
        public byte Hw { get; private set; }
        public override bool IsAcknowledgeRequired { get { return true; } }
        public override bool IsResponseRequired { get { return true; } }


        protected override byte[] OnEncode() {
            return new byte[3];
        }
    }
}
