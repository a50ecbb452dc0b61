/*
 * Decodes the acknowledgement for setting the AES key, which carries no payload. Only an empty
 * array is accepted; null or any byte at all throws a plain Exception.
 */
using System;

namespace AT.Communication.Protocols.BT1.Commands.Answers
{
    public class PsionCmdSetAesKey : CommandDataResponse
    {
        public PsionCmdSetAesKey(byte[] dataRecived) {
            Decode(dataRecived);
        }

        public override CommandCode Code { get { return CommandCode.PsionCmdSetAesKey; } }

        public byte[] Data { get; private set; }

        public override string ToString() {
            return string.Format("{0}", base.ToString());
        }

        protected override void OnDecode(byte[] encodedData) {
            if(encodedData == null || encodedData.Length != 0) {
                throw new Exception();
            }

            Data = encodedData;
        }
    }
}
