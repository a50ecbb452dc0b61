/*
 * Sends a 16-byte AES key in a 19-byte payload made of three zero bytes followed by the key.
 */
using System;

namespace AT.Communication.Protocols.BT1.Commands.Requests
{   
    
    public class PsionCmdSetAesKey : CommandDataRequest
    {
        public PsionCmdSetAesKey(byte[] aesKey) {
            if(aesKey == null) {
                throw new ArgumentNullException("aesKey");
            }

            // Any length other than 16 throws ArgumentOutOfRangeException, so a 24- or 32-byte key
            // is rejected.
            if(aesKey.Length != 16) {
                throw new ArgumentOutOfRangeException("aesKey");
            }

            AesKey = aesKey;

            // Encoding runs here already, so the payload is built as soon as the key has been
            // checked.
            Encode();
        }

        public byte[] AesKey { get; private set; }
        public override bool IsAcknowledgeRequired { get { return true; } }
        public override bool IsResponseRequired { get { return true; } }

        public override CommandCode Code { get { return CommandCode.PsionCmdSetAesKey; } }

        protected override byte[] OnEncode() {

            byte[] b = new byte[19];

            b[0] = 0;
            b[1] = 0;
            b[2] = 0;

            AesKey.CopyTo(b, 3);

            return b;
        }
    }
}
