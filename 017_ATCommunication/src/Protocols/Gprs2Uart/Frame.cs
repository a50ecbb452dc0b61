/*
 * Builds and parses Gprs2Uart frames around one command payload. A frame holds the frame number in
 * byte 0, the command code in byte 1 (bit 0x80 set for responses), the payload length in bytes 2
 * and 3, and the payload from byte 4, followed by a CRC-16 that Crc16 appends and checks.
 * Constructors taking a request or response store it and encode at once. The byte-array
 * constructor decodes instead: it checks the CRC, splits the header, and dispatches on the code to
 * a matching request or response class, whose Decode parses the payload. Errors that a payload
 * class reports through HasError are rethrown wrapped in an Exception.
 */
using System;
using AT.Checksum;
using Apt.Utils.Checksum;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Protocols.Frames;
using Apt.Utils.Conversion;
using Requests = AT.Communication.Protocols.Gprs2Uart.Commands.Requests;
using Responses = AT.Communication.Protocols.Gprs2Uart.Commands.Responses;

namespace AT.Communication.Protocols.Gprs2Uart
{
    public class Frame : FrameBase
    {
        /// <summary>
        /// The request or response carried by the frame; set before encoding or produced by
        /// decoding.
        /// </summary>
        public CommandDataBase CommandData { get; protected set; }

        /// <summary>
        /// True when bit 0x80 of the code byte was set in a decoded frame.
        /// </summary>
        public bool IsResponse { get; protected set; }
        /// <summary>
        /// Set only when a decoded response has a one-byte payload; otherwise null.
        /// </summary>
        public StatusCodes? Status { get; protected set; }

        public byte FrameNumber { get; protected set; }
        /// <summary>
        /// Payload length read from bytes 2 and 3 of a decoded frame.
        /// </summary>
        public UInt16 Lfield { get; protected set; }

        public Frame()
            : base()
        {
        }

        /// <summary>
        /// Unlike the two-argument form, this does no null or frame-number check; the frame number
        /// is 0.
        /// </summary>
        public Frame(CommandDataRequest<CommandCodes> request)
            : base()
        {
            CommandData = request;
            FrameNumber = 0;

            // Encode runs only after CommandData and FrameNumber are set, since OnEncode reads
            // both.
            Encode();
        }

        public Frame(CommandDataRequest<CommandCodes> request, byte frameNumber)
            : base()
        {
            if (request == null)
            {
                throw new ArgumentException("reguest");
            }

            if (frameNumber > 13)
            {
                throw new FormatException("frameNumber");
            }

            CommandData = request;
            FrameNumber = frameNumber;

            Encode();
        }

        public Frame(CommandDataResponse<CommandCodes, StatusCodes> response)
            : base()
        {
            CommandData = response;
            FrameNumber = 0;

            Encode();
        }

        /// <summary>
        /// Decodes a received frame; the array includes the trailing CRC, which OnDecode checks
        /// over the whole input.
        /// </summary>
        public Frame(byte[] bytesWithoutNet0)
            : base()
        {
            Decode(bytesWithoutNet0);
        }

        /// <summary>
        /// Maps a request code to a fresh instance of its request class and lets that instance
        /// parse the payload. Nine codes have a case; any other code throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        protected CommandDataBase DecodeGprsRequestData(CommandCodes cmd, byte[] encodedData)
        {
            CommandDataBase data = null;
            switch (cmd)
            {
                case CommandCodes.CmdCommDevConnectionStatus:
                    data = new Requests.CmdCommDevConnectionStatus();
                    break;
                case CommandCodes.CmdCommDevProgFlash:
                    data = new Requests.CmdCommDevProgFlash();
                    break;
                case CommandCodes.CmdCommDevReadServerList:
                    data = new Requests.CmdCommDevReadServerList();
                    break;
                case CommandCodes.CmdCommDevSetApnName:
                    data = new Requests.CmdCommDevSetApnName();
                    break;
                case CommandCodes.CmdCommDevSetPin:
                    data = new Requests.CmdCommDevSetPin();
                    break;
                case CommandCodes.CmdCommDevSetPuk:
                    data = new Requests.CmdCommDevSetPuk();
                    break;
                case CommandCodes.CmdCommDevSetServer:
                    data = new Requests.CmdCommDevSetServer();
                    break;
                case CommandCodes.CmdCommDevStatus:
                    data = new Requests.CmdCommDevStatus();
                    break;
                case CommandCodes.CmdCommDevSwitchToProg:
                    data = new Requests.CmdCommDevSwitchToProg();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            data.Decode(encodedData);
            return data;
        }

        /// <summary>
        /// Same dispatch for responses, with the code already cleared of bit 0x80.
        /// </summary>
        protected CommandDataBase DecodeGprsResponseData(CommandCodes cmd, byte[] encodedData)
        {
            CommandDataBase data = null;
            switch (cmd)
            {
                case CommandCodes.CmdCommDevConnectionStatus:
                    data = new Responses.CmdCommDevConnectionStatus();
                    break;
                case CommandCodes.CmdCommDevProgFlash:
                    data = new Responses.CmdCommDevProgFlash();
                    break;
                case CommandCodes.CmdCommDevReadServerList:
                    data = new Responses.CmdCommDevReadServerList();
                    break;
                case CommandCodes.CmdCommDevSetApnName:
                    data = new Responses.CmdCommDevSetApnName();
                    break;
                case CommandCodes.CmdCommDevSetPin:
                    data = new Responses.CmdCommDevSetPin();
                    break;
                case CommandCodes.CmdCommDevSetPuk:
                    data = new Responses.CmdCommDevSetPuk();
                    break;
                case CommandCodes.CmdCommDevSetServer:
                    data = new Responses.CmdCommDevSetServer();
                    break;
                case CommandCodes.CmdCommDevStatus:
                    data = new Responses.CmdCommDevStatus();
                    break;
                case CommandCodes.CmdCommDevSwitchToProg:
                    data = new Responses.CmdCommDevSwitchToProg();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            data.Decode(encodedData);
            return data;
        }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null )
            {
                throw new Exception("Invalid encoded data size");
            }

            // The CRC is checked over the whole input before any header byte is used.
            if (!new Crc16().CheckCrc(encodedData))
            {
                throw new FormatException("Invalid CRC");
            }

            FrameNumber = encodedData[0];
            if (FrameNumber > 13)
            {
                throw new Exception("FrameNumber is incorrect. It must be between 0 - 12 ");
            }

            // Lfield counts payload bytes only, not the four header bytes or the CRC.
            Lfield = BitConverterExtension.ToUInt16(encodedData, 2, true);

            byte data = encodedData[1];
            // Example: code byte 0x85 is a response to command 0x05, recovered below by XOR with
            // 0x80. Code byte 0x05 on its own is a request.
            IsResponse = (data & 0x80) == 0x80;
            if (IsResponse)
            {
                bool statusValid = false;
                // A one-byte response payload is taken as a bare status code. It is kept so it can
                // be compared with what the response class decodes from the same byte.
                if (Lfield == 1)
                {
                    Status = (StatusCodes)encodedData[4];
                    statusValid = true;
                }

                // The payload is the Lfield bytes from offset 4, which leaves the CRC out.
                var dataArr = encodedData.GetSubArray(4, Lfield);
                CommandData = DecodeGprsResponseData((CommandCodes)(data  ^ 0x80), dataArr);

                // Anything that is not a CommandDataResponse is rejected here.
                var response = CommandData as CommandDataResponse<CommandCodes, StatusCodes>;
                if (response == null)
                {
                    throw new Exception("CommandData should be response");
                }

                if (statusValid && Status != response.StatusCode)
                {
                    throw new Exception("Statuses should be the same");
                }
            }
            else
            {
                // Requests may have no payload, in which case the payload class gets an empty
                // array.
                var dataArr = Lfield > 0 ? encodedData.GetSubArray(4, Lfield) : ArrayExtension.Empty;

                CommandData = DecodeGprsRequestData((CommandCodes)data, dataArr);
            }

            if (CommandData.HasError)
            {
                throw new Exception("CommandData has error", CommandData.Exception);
            }
        }

        protected override byte[] OnEncode()
        {
            // The payload is encoded first so its length is known before the header is built.
            CommandData.Encode();
            if (CommandData.HasError)
            {
                throw new Exception("CommandData has error", CommandData.Exception);
            }

            // A null payload counts as zero length, giving a bare 4-byte header before the CRC.
            int dataCount = CommandData.EncodedData != null ? CommandData.EncodedData.Length : 0;
            // Example: a 16-byte payload gives a 20-byte buffer before the CRC is appended.
            var bytes = new byte[dataCount + 4];

            bytes[0] = FrameNumber;
            BitConverterExtension.GetBytes(dataCount, 2, true, bytes, 2);

            if (CommandData.IsRequest)
            {
                var commandDataRequest = CommandData as CommandDataRequest<CommandCodes>;
                if (commandDataRequest == null)
                {
                    throw new Exception("commandData is null");
                }
                // Requests send the code as is; responses set bit 0x80 in the branch below.
                bytes[1] = (byte)commandDataRequest.Code;
            }
            else
            {
                var commandDataRequest = CommandData as CommandDataResponse<CommandCodes, StatusCodes>;
                if (commandDataRequest == null)
                {
                    throw new Exception("commandData is null");
                }
                bytes[1] = (byte)((byte)commandDataRequest.Code | 0x80);
            }

            // Bytes 2 and 3 are written again from this 16-bit conversion, its second byte placed
            // at offset 2 and its first at 3. This replaces what the earlier GetBytes call put
            // there.
            var lenBytes = BitConverterExtension.GetBytes((UInt16)dataCount);
            bytes[2] = lenBytes[1];
            bytes[3] = lenBytes[0];

            if (CommandData.EncodedData != null && CommandData.EncodedData.Length > 0)
            {
                // The payload is copied in after the header, at offset 4.
                Buffer.BlockCopy(CommandData.EncodedData, 0, bytes, 4, CommandData.EncodedData.Length);
            }

            // The returned array, header plus payload plus CRC, is the frame's encoded form.
            return new Crc16().AppendCrc(bytes);
        }
    }
}
