/*
 * Builds and parses one line of the converter's text protocol. For a received line, OnDecode drops
 * zero bytes and uses the first token to choose a request or response class through
 * CommandStrings. It then hands the rest of the line to that class's Decode. For sending, a
 * request is wrapped and OnEncode writes its Code, then a space and its Data if there is any,
 * ending with a carriage return. Parse failures are kept in Exception instead of being thrown out
 * of the constructor.
 */
using System;
using System.Linq;
using AT.Communication.Protocols.AT_WMBUS_06_1.Commands.Requests;
using AT.Communication.Protocols.AT_WMBUS_06_1.Commands.Responses;
using AT.Communication.Protocols.AT_WMBUS_06_1.Data;
using AT.Communication.Protocols.Frames;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_WMBUS_06_1
{
    public class Frame : FrameBase
    {
        /// <summary>
        /// Holds the bytes passed to the decoding constructor or the bytes produced by OnEncode.
        /// </summary>
        public byte[] RawData { get; set; }

        public string RawString { get; set; }

        /// <summary>
        /// Typed view of the base CommandData. It is null when the base holds another type or when
        /// a response code was not recognised.
        /// </summary>
        public CommandData CommandData
        {
            get { return base.CommandData as CommandData; }
            protected set { base.CommandData = value; }
        }

        public bool IsResponse { get; protected set; }

        public StatusCodes? Status { get; protected set; }

        public Frame(byte[] stringBytes, bool isResponse)
        {
            if (stringBytes == null)
                throw new ArgumentNullException("stringBytes");
            
            // IsResponse is assigned before decoding because OnDecode reads it to choose between
            // the two switches.
            this.IsResponse = isResponse;
            this.RawData = stringBytes;
            
            Decode(stringBytes);
        }

        public Frame(CommandDataRequest request)
        {
            if (request == null)
                throw new ArgumentNullException("request");

            CommandData = request;

            // Encode is called here, so the request's text is built as soon as the frame is
            // constructed.
            Encode();
        }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
                throw new ArgumentNullException("encodedData");
            
            try
            {
                // Convert from bytes to string.
                RawString = encodedData.Where(b => b != 0).ToArray().ToAsciiString();

                // Split received string.
                var splits = RawString.Split(new[] { '\r', '\n', ' ' });

                if (splits.Any())
                {
                    // Command string is the first received string.
                    var commandStr = splits[0];
                    // Get string that is containing the encoded data.
                    var data = RawString.Substring(splits[0].Length + 1);

                    CommandData = IsResponse ? DecodeResponseData(commandStr, data) : DecodeRequestData(commandStr, data);
                }
            }
            catch (Exception e)
            {
                // Any failure, including an unknown request code, is kept on the frame rather than
                // rethrown.
                Exception = e;
            }
        }

        protected override byte[] OnEncode()
        {
            // Encode Command
            CommandData.Encode();

            // Uniform representation of command data string.
            var splitter = string.IsNullOrEmpty(CommandData.Data) ? "" : string.Format(" {0}", CommandData.Data);

            RawString = string.Format("{0}{1}\r", CommandData.Code, splitter);

            RawData = RawString.GetBytes();

            return RawData;
        }
        
        /// <summary>
        /// Maps a request command string to a new request object. An unmatched string throws
        /// ArgumentOutOfRangeException, which OnDecode catches. There is no request case for
        /// "#settime".
        /// </summary>
        private CommandData DecodeRequestData(string commandStr, string encodedData)
        {
            CommandDataRequest request;

            switch (commandStr)
            {
                case CommandStrings.Konv1AddAddress:
                    request = new Commands.Requests.Konv1CmdAddAddress();
                    break;
                case CommandStrings.Konv1AddressList:
                    request = new Commands.Requests.Konv1CmdAddressList();
                    break;
                case CommandStrings.Konv1ClearAddresses:
                    request = new Commands.Requests.Konv1CmdClearAddresses();
                    break;
                case CommandStrings.Konv1ClearRam:
                    request = new Commands.Requests.Konv1CmdClearRam();
                    break;
                case CommandStrings.Konv1CountAddress:
                    request = new Commands.Requests.Konv1CmdCountAddress();
                    break;
                case CommandStrings.Konv1Date:
                    request = new Commands.Requests.Konv1CmdDate();
                    break;
                case CommandStrings.Konv1SetDate:
                    request = new Commands.Requests.Konv1CmdSetDate();
                    break;
                case CommandStrings.Konv1Test:
                    request = new Commands.Requests.Konv1CmdTest();
                    break;
                case CommandStrings.Konv1Time:
                    request = new Commands.Requests.Konv1CmdTime();
                    break;
                case CommandStrings.Konv1ReadEntry:
                    request = new Commands.Requests.Konv1CmdReadEntryNr();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }


            // Additional decoding for specific commands.
            request.Decode(encodedData);
            return request;
        }

        /// <summary>
        /// Maps a response command string to a new response object and decodes the remaining text
        /// into it. An unmatched string returns null without throwing.
        /// </summary>
        private CommandData DecodeResponseData(string commandStr, string encodedData)
        {
            CommandDataResponse response = null;

            switch (commandStr)
            {
                case CommandStrings.Konv1AddAddress:
                    response = new Commands.Responses.Konv1CmdAddAddress();
                    break;
                case CommandStrings.Konv1AddressList:
                    response =  new Commands.Responses.Konv1CmdAddressList();
                    break;
                case CommandStrings.Konv1ClearAddresses:
                    response = new Commands.Responses.Konv1CmdClearAddresses();
                    break;
                case CommandStrings.Konv1ClearRam:
                    response = new Commands.Responses.Konv1CmdClearRam();
                    break;
                case CommandStrings.Konv1CountAddress:
                    response = new Commands.Responses.Konv1CmdCountAddress();
                    break;
                case CommandStrings.Konv1Date:
                    response = new Commands.Responses.Konv1CmdDate();
                    break;
                case CommandStrings.Konv1SetDate:
                    response = new Commands.Responses.Konv1CmdSetDate();
                    break;
                case CommandStrings.Konv1SetTime:
                    response = new Commands.Responses.Konv1CmdSetTime();
                    break;
                case CommandStrings.Konv1Test:
                    response = new Commands.Responses.Konv1CmdTest();
                    break;
                case CommandStrings.Konv1Time:
                    response = new Commands.Responses.Konv1CmdTime();
                    break;
                case CommandStrings.Konv1ReadEntry:
                    // The read-entry response also receives the text through its constructor. It
                    // is first given the frame's EncodedData, and then the common string Decode
                    // below runs.
                    response = new Commands.Responses.Konv1CmdReadEntryNr(encodedData);
                    response.Decode(EncodedData);
                    break;
            }

            // Handles the unmatched case, so null is returned instead of being dereferenced.
            if (response != null)
                response.Decode(encodedData);

            return response;
        }
    }
}
