/*
 * Reads and writes frames that start with "AT^" followed by a two-letter command code and the
 * command's bytes. Decoding treats the frame as a response when "OK" follows the code, or when the
 * code is RD with bytes after it. It then builds the matching response or request object and
 * decodes the remaining bytes into it. Encoding writes the prefix and the code, then "OK" for
 * responses other than RD, then the command's encoded bytes. GetResponse and GetCommand hold the
 * code-to-class mapping for the two directions.
 */
using Apt.Utils.Conversion;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Protocols.CerisBtUsb.Commands.Responses;

namespace AT.Communication.Protocols.CerisBtUsb
{
    public class Frame : AT.Communication.Protocols.CerisDongle.Frame
    {
        public Frame()
        {
        }

        public Frame(byte[] data)
            : base(data)
        {
        }

        public Frame(AT.Communication.Protocols.CerisDongle.Commands.ICommand commandData)
            : base(commandData)
        {
        }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) {
                throw new global::System.ArgumentNullException("encodedData");
            }
            // Five bytes cover the prefix and the code; the payload may be empty.
            if (encodedData.Length < 5) {
                throw new global::System.ArgumentOutOfRangeException("encodedData");
            }
            if (((encodedData[0] != 'A') || (encodedData[1] != 'T')) || (encodedData[2] != '^')) {
                throw new global::System.ArgumentException(global::System.String.Format("{0} should start with \"AT^\".", "encodedData"), "encodedData");
            }
            // "OK" at indices 5–6 marks a response; the length test keeps a five- or six-byte
            // frame from being read past its end.
            var isResponse = ((encodedData.Length >= 7) && (encodedData[5] == 'O')) && (encodedData[6] == 'K');
            var commandCode = encodedData.GetCharString(3, 2);
            // RD responses are written without "OK", so an RD with any data after the code counts
            // as a response, while a bare "AT^RD" stays a request.
            if (global::System.String.Equals(commandCode, "RD") && (encodedData.Length > 5)) {
                isResponse = true;
            }
            // Unknown codes throw ArgumentOutOfRangeException from either lookup, before
            // CommandData is touched.
            var commandData = isResponse ? this.GetResponse(commandCode) : this.GetCommand(commandCode);
            // The payload starts right after the code at index 5, so for responses it still begins
            // with the "OK" bytes.
            commandData.Decode(encodedData.GetSubArray(3 + commandCode.Length, encodedData.Length - 3 - commandCode.Length));
            // CommandData is set only after a successful decode.
            this.CommandData = commandData;
        }

        protected override byte[] OnEncode()
        {
            if (this.CommandData == null) {
                throw new global::System.InvalidOperationException(global::System.String.Format("{0} is null.", "CommandData"));
            }
            // Encodes only when no encoded data exists yet, so earlier results are reused.
            if (this.CommandData.EncodedData == null) {
                this.CommandData.Encode();
            }
            if (this.CommandData.EncodedData == null) {
                // Still empty after encoding means it failed; the command's Exception is attached
                // as the inner exception.
                throw new global::System.InvalidOperationException(global::System.String.Format("{0} has error.", "CommandData"), this.CommandData.Exception);
            }
            // Only ICommand objects carry a code; any other object, or a null code, ends in
            // "Unknown command".
            var commandCode = (this.CommandData as AT.Communication.Protocols.CerisDongle.Commands.ICommand)?.Command;
            if (commandCode == null) {
                throw new global::System.InvalidOperationException("Unknown command");
            }
            var encodedDataOffset = 5;
            // RD responses leave out "OK" to match decoding, which recognises RD replies by their
            // length instead.
            var hasOk = this.CommandData.IsResponse && !global::System.String.Equals(commandCode, "RD");
            if (hasOk) {
                encodedDataOffset = 7;
            }
            // A response SK with 3 data bytes gives 7 + 3 = 10 bytes: A T ^ S K O K followed by
            // the three data bytes.
            var encodedData = new byte[encodedDataOffset + this.CommandData.EncodedData.Length];
            global::Apt.Utils.Conversion.BitConverterExtension.GetBytes("AT^", 0, 3, encodedData, 0);
            // Only the first two characters are written, matching the two-character code that
            // decoding reads.
            encodedData[3] = (byte)commandCode[0];
            encodedData[4] = (byte)commandCode[1];
            if (hasOk) {
                encodedData[5] = (byte)'O';
                encodedData[6] = (byte)'K';
            }
            global::System.Array.Copy(this.CommandData.EncodedData, 0, encodedData, encodedDataOffset, this.CommandData.EncodedData.Length);
            return encodedData;
        }

        /// <summary>
        /// Maps a code to a new response object. SK, SR, CL and RD use this namespace's classes,
        /// and the rest use CerisDongle classes.
        /// </summary>
        private CommandDataBase GetResponse(string commandCode)
        {
            switch (commandCode) {
                case "SK":
                    return new SendConfigurationsReceived();
                case "SR":
                    return new SendEndPointsToReadReceived();
                case "CH":
                    return new AT.Communication.Protocols.CerisDongle.Commands.Responses.HcaConfigurationReceived();
                case "CM":
                    return new AT.Communication.Protocols.CerisDongle.Commands.Responses.MeshConfigurationReceived();
                case "SH":
                    return new AT.Communication.Protocols.CerisDongle.Commands.Responses.RdoAndTimeSynchronizationReceived();
                case "CL":
                    return new ClearListReceived();
                case "RD":
                    return new ReadDongleConfiguration();
                case "WR":
                    return new AT.Communication.Protocols.CerisDongle.Commands.Responses.DongleConfigurationReceived();
                default:
                    throw new global::System.ArgumentOutOfRangeException("commandCode", global::System.String.Format("Unknown command: {0}", commandCode));
            }
        }

        /// <summary>
        /// Maps the same eight codes to new request objects, all from the CerisDongle commands.
        /// Keeping both switches in step lets every code decode in either direction.
        /// </summary>
        private CommandDataBase GetCommand(string commandCode)
        {
            switch (commandCode) {
                case "SK":
                    return new AT.Communication.Protocols.CerisDongle.Commands.Commands.SendConfigurations();
                case "SR":
                    return new AT.Communication.Protocols.CerisDongle.Commands.Commands.SendEndPointsToRead();
                case "CH":
                    return new AT.Communication.Protocols.CerisDongle.Commands.Commands.HcaConfiguration();
                case "CM":
                    return new AT.Communication.Protocols.CerisDongle.Commands.Commands.MeshConfiguration();
                case "SH":
                    return new AT.Communication.Protocols.CerisDongle.Commands.Commands.RdoAndTimeSynchronization();
                case "CL":
                    return new AT.Communication.Protocols.CerisDongle.Commands.Commands.ClearList();
                case "RD":
                    return new AT.Communication.Protocols.CerisDongle.Commands.Commands.ReadDongleConfiguration();
                case "WR":
                    return new AT.Communication.Protocols.CerisDongle.Commands.Commands.WriteDongleConfiguration();
                default:
                    throw new global::System.ArgumentOutOfRangeException("commandCode", global::System.String.Format("Unknown command: {0}", commandCode));
            }
        }
    }
}
