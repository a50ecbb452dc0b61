/*
 * Builds and parses frames for the Gprts2Uart3Gth variant using the same layout as the Gprs2Uart
 * frame: frame number, code byte with bit 0x80 for responses, two length bytes, payload and
 * CRC-16. The command set differs. Decoding handles six codes, adding CmdCommDevReadRegisters and
 * having no case for the flash, APN, PIN and PUK commands. Payload classes for the shared commands
 * come from the Gprs2Uart namespaces. Decoding also keeps the raw code byte in Code, and skips the
 * status comparison when the decoded object is not a CommandDataResponse.
 */
using System;
using AT.Checksum;
using Apt.Utils.Checksum;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Protocols.Frames;
using AT.Communication.Protocols.Gprs2Uart;
using AT.Communication.Protocols.Gprts2Uart3Gth.Commands.Requests;
using Requests = AT.Communication.Protocols.Gprs2Uart.Commands.Requests;
using Responses = AT.Communication.Protocols.Gprs2Uart.Commands.Responses;
using AT.Communication.Protocols.Gprts2Uart3Gth;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Gprts2Uart3Gth
{
    public class Frame : FrameBase
    {
        public CommandDataBase CommandData { get; protected set; }

        public bool IsResponse { get; protected set; }
        public StatusCodes? Status { get; protected set; }
        /// <summary>
        /// Raw code byte of a decoded frame, with bit 0x80 included for responses; encoding does
        /// not set it.
        /// </summary>
        public CommandCodes Code { get; protected set; }

        public byte FrameNumber { get; protected set; }
        /// <summary>
        /// Payload length from bytes 2 and 3 of a decoded frame.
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

            // Encode runs after CommandData and FrameNumber are set, since OnEncode reads both.
            Encode();
        }

        public Frame(CommandDataRequest<CommandCodes> request, byte frameNumber)
            : base()
        {
            if (request == null)
            {
                throw new ArgumentException("reguest");
            }

            // Frame numbers above 13 are refused before anything is encoded.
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
        /// Decodes a received frame; the array includes the CRC, which is checked over the whole
        /// input.
        /// </summary>
        public Frame(byte[] bytesWithoutNet0)
            : base()
        {
            Decode(bytesWithoutNet0);
        }

        /// <summary>
        /// Six request codes have a case. CmdCommDevReadRegisters resolves to the Gprts2Uart3Gth
        /// request class through the using directive; the others come from Gprs2Uart requests
        /// through the alias. Any other code throws ArgumentOutOfRangeException.
        /// </summary>
        protected CommandDataBase DecodeGprsRequestData(CommandCodes cmd, byte[] encodedData)
        {
            CommandDataBase data = null;
            switch (cmd)
            {
                case CommandCodes.CmdCommDevConnectionStatus:
                    data = new Requests.CmdCommDevConnectionStatus();
                    break;
                case CommandCodes.CmdCommDevReadServerList:
                    data = new Requests.CmdCommDevReadServerList();
                    break;
                case CommandCodes.CmdCommDevSetServer:
                    data = new Requests.CmdCommDevSetServer();
                    break;
                case CommandCodes.CmdCommDevStatus:
                    data = new Requests.CmdCommDevStatus();
                    break;
                case CommandCodes.CmdCommDevReadRegisters:
                    data = new CmdCommDevReadRegisters();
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
        /// Response counterpart. The register reply is named through Commands.Responses so it is
        /// not confused with the request class imported above.
        /// </summary>
        protected CommandDataBase DecodeGprsResponseData(CommandCodes cmd, byte[] encodedData)
        {
            CommandDataBase data = null;
            switch (cmd)
            {
                case CommandCodes.CmdCommDevConnectionStatus:
                    data = new Responses.CmdCommDevConnectionStatus();
                    break;
                case CommandCodes.CmdCommDevReadServerList:
                    data = new Responses.CmdCommDevReadServerList();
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
                case CommandCodes.CmdCommDevReadRegisters:
                    data = new Commands.Responses.CmdCommDevReadRegisters();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("encodedData");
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

            if (!new Crc16().CheckCrc(encodedData))
            {
                throw new FormatException("Invalid CRC");
            }

            FrameNumber = encodedData[0];
            if (FrameNumber > 13)
            {
                throw new Exception("FrameNumber is incorrect. It must be between 0 - 12 ");
            }

            // Lfield counts payload bytes only, excluding the header and the CRC.
            Lfield = BitConverterExtension.ToUInt16(encodedData, 2, true);

            // Code keeps the byte as received, so a response to command 0x05 shows 0x85 here.
            Code = (CommandCodes)encodedData[1];

            byte data = encodedData[1];
            IsResponse = (data & 0x80) == 0x80;
            if (IsResponse)
            {
                bool statusValid = false;
                // A one-byte response payload is a status byte, kept for comparison with the
                // decoded response.
                if (Lfield == 1)
                {
                    Status = (StatusCodes)encodedData[4];
                    statusValid = true;
                }

                var dataArr = encodedData.GetSubArray(4, Lfield);
                // XOR with 0x80 clears the response bit, so 0x85 becomes command 0x05.
                CommandData = DecodeGprsResponseData((CommandCodes)(byte)(data ^ 0x80), dataArr);

                var response = CommandData as CommandDataResponse<CommandCodes, StatusCodes>;
                // The comparison runs only for one-byte payloads, and only when the decoded object
                // is a CommandDataResponse.
                if (statusValid && response != null && Status != response.StatusCode)
                {
                    throw new Exception("Statuses should be the same");
                }
            }
            else
            {
                // An empty request payload is passed as an empty array.
                var dataArr = Lfield > 0 ? encodedData.GetSubArray(4, Lfield) : ArrayExtension.Empty;

                CommandData = DecodeGprsRequestData((CommandCodes)data, dataArr);
            }

            // Errors recorded by the payload class surface here as an Exception wrapping
            // CommandData.Exception.
            if (CommandData.HasError)
            {
                throw new Exception("CommandData has error", CommandData.Exception);
            }
        }

        protected override byte[] OnEncode()
        {
            // Encoding the payload first fixes its length for the header.
            CommandData.Encode();
            if (CommandData.HasError)
            {
                throw new Exception("CommandData has error", CommandData.Exception);
            }

            // A null payload counts as zero bytes, as with a register request built without codes.
            int dataCount = CommandData.EncodedData != null ? CommandData.EncodedData.Length : 0;
            var bytes = new byte[dataCount + 4];

            // Byte 0 is the frame number, which the two-argument constructor limits to 13.
            bytes[0] = FrameNumber;
            BitConverterExtension.GetBytes(dataCount, 2, true, bytes, 2);

            if (CommandData.IsRequest)
            {
                var commandDataRequest = CommandData as CommandDataRequest<CommandCodes>;
                if (commandDataRequest == null)
                {
                    throw new Exception("commandData is null");
                }
                bytes[1] = (byte)commandDataRequest.Code;
            }
            else
            {
                var commandDataRequest = CommandData as CommandDataResponse<CommandCodes, StatusCodes>;
                if (commandDataRequest == null)
                {
                    throw new Exception("commandData is null");
                }
                // Responses carry the code with bit 0x80 set; requests carry it unchanged.
                bytes[1] = (byte)((byte)commandDataRequest.Code | 0x80);
            }

            // Bytes 2 and 3 are rewritten from this 16-bit conversion, second byte first,
            // replacing what the earlier GetBytes call put there.
            var lenBytes = BitConverterExtension.GetBytes((UInt16)dataCount);
            bytes[2] = lenBytes[1];
            bytes[3] = lenBytes[0];

            if (CommandData.EncodedData != null && CommandData.EncodedData.Length > 0)
            {
                // The payload follows the four header bytes.
                Buffer.BlockCopy(CommandData.EncodedData, 0, bytes, 4, CommandData.EncodedData.Length);
            }

            // The returned array, header plus payload plus CRC, is the encoded frame.
            return new Crc16().AppendCrc(bytes);
        }
    }
}
