/*
 * Encodes an APN name of at most 15 characters into a 16-byte zero-filled payload, one byte per
 * character. The setter enforces the length. The encoder repeats the check and returns an empty
 * payload when no name was set.
 */
using System;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Gprs2Uart.Commands.Requests
{
    public class CmdCommDevSetApnName : CommandDataRequest<CommandCodes>
    {
        private string _apnName;

        public string Name {
            get { return _apnName; }
            set {
            if (value.Length > 15)
            {
                throw new ArgumentException("Incorrect apn name sze. Name sze is the longest 15 signs");
            }
            _apnName = value;
        }
        }

        public override CommandCodes Code
        {
            get { return CommandCodes.CmdCommDevSetApnName; }
        }

        protected override byte[] OnEncode()
        {
            if (Name == null)
            {
                return ArrayExtension.Empty;
            }

            if (Name.Length > 15)
            {
                throw new ArgumentException("Incorrect apn name sze. Name sze is the longest 15 signs");
            }

            // With at most 15 characters, the last byte is always left zero. Example: "internet"
            // fills bytes 0 to 7 and leaves 8 to 15 zero.
            byte[] bytes = new byte[16];

            for (int i = 0; i < _apnName.Length; i++)
            {
                // Convert.ToByte throws OverflowException for a character above 255.
                bytes[i] = Convert.ToByte(_apnName[i]);
            }
            return bytes;
        }
    }
}
