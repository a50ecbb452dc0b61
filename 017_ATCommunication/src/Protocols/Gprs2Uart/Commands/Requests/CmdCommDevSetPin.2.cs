/*
 * Encodes a four-character PIN as its ASCII digit bytes. The setter checks only the length. The
 * digit check happens in OnEncode, so a value like "12a4" is accepted when set and rejected when
 * encoded.
 */
using System;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Gprs2Uart.Commands.Requests
{
    public class CmdCommDevSetPin : CommandDataRequest<CommandCodes>
    {
        string _pin;
        public string Pin {
            get { return _pin; }
            set {
            if (value.Length != 4)
            {
                throw new ArgumentException("Incorrect Pin size");
            }
            _pin = value;
        }
        }

        public override CommandCodes Code
        {
            get { return CommandCodes.CmdCommDevSetPin; }
        }

        protected override byte[] OnEncode()
        {
            // No PIN set yields an empty payload rather than an error.
            if (Pin == null)
            {
                return ArrayExtension.Empty;
            }

            if (Pin.Length != 4)
            {
                throw new ArgumentException("Incorrect Pin size");
            }
            byte[] bytes = new byte[4];

            for (int i = 0; i < _pin.Length; i++)
            {
                // Only the characters '0' to '9' pass.
                if (_pin[i] < 0x30 || _pin[i] > 0x39)
                {
                    throw new ArgumentException("Incorrect char in Pin. Allowed only 0x30 - 0x39");
                }

                // Example: "1234" becomes 0x31 0x32 0x33 0x34.
                bytes[i] = Convert.ToByte(_pin[i]);
            }
            return bytes;
        }
    }
}
