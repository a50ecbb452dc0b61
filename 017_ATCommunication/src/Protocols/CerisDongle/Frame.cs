/*
 * Wraps dongle commands and replies in ASCII frames made of "AT^", a command code, then the
 * command's payload. Decoding reads the code, picks the matching command or response class through
 * GetCommand and hands it the bytes after the header. Encoding asks the command for its payload
 * and Command text and writes them behind the same prefix.
 */
using AT.Communication.Protocols.CerisDongle.Commands;
using AT.Communication.Protocols.CerisDongle.Commands.Commands;
using AT.Communication.Protocols.CerisDongle.Commands.Responses;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Protocols.Frames;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Protocols.CerisDongle
{
    public class Frame : FrameBase
    {
        #region Constructors

        public Frame()
        {
        }

        public Frame(byte[] data)
        {
            Decode(data);
        }

        public Frame(ICommand commandData)
        {
            // A command that is not a CommandDataBase leaves CommandData null, and the Encode call
            // then throws in OnEncode.
            CommandData = commandData as CommandDataBase;
            Encode();
        }

        #endregion Constructors

        #region Protected Methods

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) throw new ArgumentNullException("encodedData");
            if (encodedData.Length < 5) throw new ArgumentOutOfRangeException("encodedData");
            if (encodedData[0] != 'A' || encodedData[1] != 'T' || encodedData[2] != '^') throw new ArgumentException(string.Format("{0} should start with \"AT^\".", "encodedData"), "encodedData");

            string commandCode;
            // Replies carry four-character codes ending in OK, so bytes 5-6 decide the header
            // length: "AT^CHOK" yields "CHOK", while "AT^CH" followed by a payload yields "CH".
            if (encodedData.Length >= 7 && encodedData[5] == 'O' && encodedData[6] == 'K')
            {
                commandCode = encodedData.GetCharString(3, 4);
            }
            else
            {
                commandCode = encodedData.GetCharString(3, 2);
            }

            var command = GetCommand(commandCode, encodedData.Length);
            // The payload starts right after the 3-byte prefix and the code, so a 2-character code
            // leaves Length - 5 payload bytes.
            command.Decode(encodedData.GetSubArray(3 + commandCode.Length, encodedData.Length - 3 - commandCode.Length));
            CommandData = command;
        }

        protected override byte[] OnEncode()
        {
            if (CommandData == null) throw new InvalidOperationException(string.Format("{0} is null.", "CommandData"));
            // Encoding is done lazily here. If it still yields no data, the command's stored
            // exception becomes the inner exception.
            if (CommandData.EncodedData == null) CommandData.Encode();
            if (CommandData.EncodedData == null) throw new InvalidOperationException(string.Format("{0} has error.", "CommandData"), CommandData.Exception);

            string command = (CommandData as ICommand)?.Command;
            if (command == null) throw new InvalidOperationException("Unknown command");
            var headerLength = command.Length + 3;
            var packetData = new byte[headerLength + CommandData.EncodedData.Length];
            // The header is "AT^" plus the command text, so "CL" gives the 5-byte header AT^CL,
            // and the payload is copied after it.
            BitConverterExtension.GetBytes(string.Format("AT^{0}", command), 0, headerLength, packetData, 0);
            Array.Copy(CommandData.EncodedData, 0, packetData, headerLength, CommandData.EncodedData.Length);
            return packetData;
        }

        private CommandDataBase GetCommand(string commandCode, int length)
        {
            switch (commandCode)
            {
                #region Outgoing
                case "SK":
                    return new SendConfigurations();
                case "SR":
                    return new SendEndPointsToRead();
                #endregion Outgoing

                #region Incomming
                case "SNOK":
                    return new ListReceived();
                case "CH":
                    return new HcaConfiguration();
                case "CHOK":
                    return new HcaConfigurationReceived();
                case "CM":
                    return new MeshConfiguration();
                case "CMOK":
                    return new MeshConfigurationReceived();
                case "SH":
                    return new RdoAndTimeSynchronization();
                case "SHOK":
                    return new RdoAndTimeSynchronizationReceived();
                #region Dongle Configuration
                case "CL":
                    return new ClearList();
                case "RD":
                    // The same code serves both directions: a bare 5-byte "AT^RD" frame is the
                    // request, and anything longer is the response carrying the configuration.
                    if (length == 5) return new Commands.Commands.ReadDongleConfiguration();
                    return new Commands.Responses.ReadDongleConfiguration();
                case "WR":
                    return new WriteDongleConfiguration();
                case "WROK":
                    return new DongleConfigurationReceived();
                    #endregion Dongle Configuration
                    #endregion Incomming

            }

            // Any other code ends here, including a two-letter command whose payload begins with
            // "OK" and so reads as four letters.
            throw new ArgumentOutOfRangeException("commandCode", string.Format("Unknown command: {0}", commandCode));
        }

        #endregion Protected Methods
    }
}
