/*
 * Sends an AFC offset in a five-byte payload: three zero bytes, then at bytes 3–4 the value
 * rounded to a whole number as a 16-bit integer. The short constructor simply widens to decimal.
 */
using Apt.Utils.Conversion;
using Apt.Utils;


namespace AT.Communication.Protocols.BT1.Commands.Requests
{
    public class PsionCmdSetAfcOffset : CommandDataRequest
    {
        public PsionCmdSetAfcOffset(short afc) {
            Afc = afc;
        }
        public PsionCmdSetAfcOffset(decimal afc) {
            Afc = afc;
        }

        public decimal Afc { get; private set; }

        public override bool IsAcknowledgeRequired { get { return true; } }
        public override bool IsResponseRequired { get { return false; } }

        public override CommandCode Code { get { return CommandCode.PsionCmdSetAfcOffset; } }

        protected override byte[] OnEncode() {
            // The decimal-to-short cast throws OverflowException outside −32768..32767; 12.4 is
            // sent as 12.
            byte[] b = new byte[5];

            ((short)Afc.Round(0)).GetBytes(true).CopyTo(b, 3);

            return b;
        }
    }
}
