/*
 * Turns one line of the text protocol into a typed command and back. Incoming bytes have zero
 * bytes removed and are read as ASCII. The text is split into a leading keyword and the payload
 * after it, and the keyword picks a request or response class from two tables, which then parses
 * the payload. Outgoing, the request encodes itself and is written as keyword, an optional space
 * plus payload, and a carriage return. The IsResponse flag given to the byte constructor decides
 * which table is used.
 */
using System;
using System.Linq;
using AT.Communication.Protocols.AT_WMBUS_06_1.Data;
using AT.Communication.Protocols.Frames;
using Apt.Utils.Conversion;
using CommandData = AT.Communication.Protocols.AT_WMBUS_06_1.Data.CommandData;

namespace AT.Communication.Protocols.AT_WMBUS_06_1
{
    public class Frame : FrameBase
    {
        public byte[] RawData { get; set; }
        public string RawString { get; set; }
        /// <summary>
        /// Typed view of the base CommandData. It reads as null when the base holds something other
        /// than this protocol's CommandData.
        /// </summary>
        public new CommandData CommandData
        {
            get { return base.CommandData as CommandData; }
            protected set { base.CommandData = value; }
        }

        public bool IsResponse { get; protected set; }

        public StatusCodes? Status { get; protected set; }

        public Frame(byte[] stringBytes, bool isResponse)
        {
            if (stringBytes == null)
            {
                throw new ArgumentNullException("stringBytes");
            }
            // IsResponse is assigned before Decode because OnDecode reads it to pick the table.
            IsResponse = isResponse;
            RawData = stringBytes;
            Decode(stringBytes);
        }

        public Frame(CommandDataRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            CommandData = request;
            Encode();
        }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException("encodedData");
            }

            // Zero bytes are dropped anywhere in the input, not only at the end.
            RawString = BitConverterExtension.ToAsciiString(encodedData.Where(b => b != 0).ToArray());
            var splitted = RawString.Split(new [] { '\r', '\n', ' ' });
            if (splitted.Any())
            {
                var code = splitted[0];
                // The payload starts one character past the keyword, so "#countaddresses 12\r"
                // yields "12\r" and "#test\r" yields an empty payload. A keyword with no character
                // after it makes Substring throw ArgumentOutOfRangeException.
                var data = RawString.Substring(splitted[0].Length + 1);
                CommandData = IsResponse ? DecodeResponseData(code, data) : DecodeRequestData(code, data);
            }
        }

        private CommandData DecodeRequestData(string commandStr, string encodedData)
        {
            CommandDataRequest commandData;
            // An unknown keyword throws ArgumentOutOfRangeException. This includes the set-time
            // keyword, which appears only in the response table.
            switch (commandStr)
            {
                case CommandStrings.Konv1AddAddress:
                    commandData = new Commands.Requests.Konv1CmdAddAddress();
                    break;
                case CommandStrings.Konv1AddressList:
                    commandData = new Commands.Requests.Konv1CmdAddressList();
                    break;
                case CommandStrings.Konv1ClearAddresses:
                    commandData = new Commands.Requests.Konv1CmdClearAddresses();
                    break;
                case CommandStrings.Konv1ClearRam:
                    commandData = new Commands.Requests.Konv1CmdClearRam();
                    break;
                case CommandStrings.Konv1CountAddress:
                    commandData = new Commands.Requests.Konv1CmdCountAddress();
                    break;
                case CommandStrings.Konv1Date:
                    commandData = new Commands.Requests.Konv1CmdDate();
                    break;
                case CommandStrings.Konv1SetDate:
                    commandData = new Commands.Requests.Konv1CmdSetDate();
                    break;
                case CommandStrings.Konv1Test:
                    commandData = new Commands.Requests.Konv1CmdTest();
                    break;
                case CommandStrings.Konv1Time:
                    commandData = new Commands.Requests.Konv1CmdTime();
                    break;
                case (CommandStrings.Konv1ReadEntry):
                    commandData = new Commands.Requests.Konv1CmdReadEntryNr();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            commandData.Decode(encodedData);
            return commandData;
        }

        private CommandData DecodeResponseData(string commandStr, string encodedData)
        {
            CommandDataResponse commandData;
            switch (commandStr)
            {
                case CommandStrings.Konv1AddAddress:
                    commandData = new Commands.Responses.Konv1CmdAddAddress();
                    break;
                case CommandStrings.Konv1AddressList:
                    commandData = new Commands.Responses.Konv1CmdAddressList();
                    break;
                case CommandStrings.Konv1ClearAddresses:
                    commandData = new Commands.Responses.Konv1CmdClearAddresses();
                    break;
                case CommandStrings.Konv1ClearRam:
                    commandData = new Commands.Responses.Konv1CmdClearRam();
                    break;
                case CommandStrings.Konv1CountAddress:
                    commandData = new Commands.Responses.Konv1CmdCountAddress();
                    break;
                case CommandStrings.Konv1Date:
                    commandData = new Commands.Responses.Konv1CmdDate();
                    break;
                case CommandStrings.Konv1SetDate:
                    commandData = new Commands.Responses.Konv1CmdSetDate();
                    break;
                case CommandStrings.Konv1SetTime:
                    commandData = new Commands.Responses.Konv1CmdSetTime();
                    break;
                case CommandStrings.Konv1Test:
                    commandData = new Commands.Responses.Konv1CmdTest();
                    break;
                case CommandStrings.Konv1Time:
                    commandData = new Commands.Responses.Konv1CmdTime();
                    break;
                case CommandStrings.Konv1ReadEntry:
                    commandData = new Commands.Responses.Konv1CmdReadEntryNr();
                    // This entry is decoded twice. First the frame's EncodedData goes through the
                    // byte overload, which builds WmbusFrame. Then the shared string Decode below
                    // runs; its OnDecode in this class does nothing, but it still stores the
                    // payload in Data.
                    commandData.Decode(EncodedData);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            commandData.Decode(encodedData);
            return commandData;
        }

        protected override byte[] OnEncode()
        {
            // Encode refreshes Data from the request's properties. If that fails, Data keeps its
            // old value; for a new request that is null, and the line becomes the keyword alone.
            CommandData.Encode();
            // For a set-date request Data holds the formatted date, giving "#setdate ", the date
            // and "\r". A payload-free request gives a line such as "#test\r".
            var tmp = string.IsNullOrEmpty(CommandData.Data) ? "" : string.Format(" {0}", CommandData.Data);
            RawString = string.Format("{0}{1}\r", CommandData.Code, tmp);
            RawData = RawString.GetBytes();

            return RawData;
        }
    }
}
