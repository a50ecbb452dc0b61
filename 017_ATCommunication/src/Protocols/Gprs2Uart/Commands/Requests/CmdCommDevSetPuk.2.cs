/*
 * Encodes an eight-character PUK as its ASCII digit bytes. The setter checks only the length. The
 * digit check happens in OnEncode, so a value with a letter is accepted when set and rejected when
 * encoded.
 */
using System;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Gprs2Uart.Commands.Requests
{
    public class CmdCommDevSetPuk : CommandDataRequest<CommandCodes>
    {
        string _puk;

        public string Puk {
            get { return _puk; }
            set {
            if (value.Length != 8)
            {
                throw new ArgumentException("Incorrect Puk size");
            }
            _puk = value;
        }
        }
        public override CommandCodes Code
        {
            get { return CommandCodes.CmdCommDevSetPuk; }
        }

        protected override byte[] OnEncode()
        {
            // No PUK set yields an empty payload rather than an error.
            if (Puk == null)
            {
                return ArrayExtension.Empty;
            }

            if (Puk.Length != 8)
            {
                throw new ArgumentException("Incorrect Puk size");
            }
            byte[] bytes = new byte[8];

            for (int i = 0; i < _puk.Length; i++)
            {
                if (_puk[i] < 0x30 || _puk[i] > 0x39)
                {
                    throw new ArgumentException("Incorrect char in Puk. Allowed only 0x30 - 0x39");
                }

                // Example: "12345678" becomes the bytes 0x31 through 0x38.
                bytes[i] = Convert.ToByte(_puk[i]);
            }
            return bytes;
        }
    }
}
