// System
using System;

// Project
using AT.Communication.Protocols.AT_WMBUS_06.Commands;
using AT.Communication.Protocols.AT_WMBUS_06.Commands.Requests;
using AT.Communication.Protocols.AT_WMBUS_06.Commands.Responses;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Protocols.Frames;
using Apt.Utils.Conversion;
using AT.Checksum;
using Apt.Utils.Checksum;

namespace AT.Communication.Protocols.AT_WMBUS_06
{
    /// <summary>
    /// Wraps one command in a header of frame number, command byte and 16-bit payload length, and
    /// dispatches decoded payloads to the request or response class for that code. Encoding appends
    /// a CRC-16 over header and payload; decoding reads the header and exactly Lfield payload
    /// bytes.
    /// </summary>
    public class Frame : FrameBase
    {
        #region Properties

        /// <summary>
        /// True when bit 0x80 of the command byte is set.
        /// </summary>
        public bool IsResponse { get; private set; }
        /// <summary>
        /// Set only when a status byte was found in a decoded response.
        /// </summary>
        public StatusCodes? Status { get; protected set; }
        /// <summary>
        /// Accepted range is 0 to 13; 0 leaves header byte 0 at its default of zero.
        /// </summary>
        public Byte FrameNumber { get; private set; }
        /// <summary>
        /// Payload length from header bytes 2 and 3, read little-endian.
        /// </summary>
        public UInt16 Lfield { get; private set; }
        #endregion Properties

        #region Constructors

        /// <summary>
        /// Leaves CommandData unset; neither encode nor decode has run.
        /// </summary>
        public Frame()
        {            
        }

        /// <summary>
        /// Uses frame number 0 and encodes at once, so EncodedData is ready after construction.
        /// </summary>
        public Frame(CommandDataRequest<CommandCode> request)
        {
            CommandData = request;
            FrameNumber = 0;
            Encode();  
        }

        /// <summary>
        /// Checks the arguments before encoding, so a frame number above 13 never reaches the
        /// header.
        /// </summary>
        public Frame(CommandDataRequest<CommandCode> request, byte frameNumber)  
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

        /// <summary>
        /// Response frames always use frame number 0 and are encoded immediately.
        /// </summary>
        public Frame(CommandDataResponse<CommandCode, StatusCodes> response)
        {
            CommandData = response;
            FrameNumber = 0;
            Encode(); 
        }

        /// <summary>
        /// Decodes immediately; any malformed header or payload throws from this constructor.
        /// </summary>
        public Frame(byte[] bytesWithoutNet0)      
        {
            Decode(bytesWithoutNet0);
        }
        #endregion Constructors

        /// <summary>
        /// Maps a command code to a new request object and has it decode the payload; an unknown
        /// code throws ArgumentOutOfRangeException before any decoding.
        /// </summary>
        protected CommandDataBase DecodeRequestData(CommandCode cmd, byte[] encodedData)  
        {
            CommandDataBase result;

            switch (cmd)
            {
                case CommandCode.Konv2CmdBeginSoftUpgrade:
                    result = new Commands.Requests.Konv2CmdBeginSoftUpgrade();
                    break;

                case CommandCode.Konv2CmdBeginUpdateListOfDevices:
                    result = new Commands.Requests.Konv2CmdBeginUpdateListOfDevices();
                    break;

                case CommandCode.Konv2CmdClearDevices:
                    result = new Commands.Requests.Konv2CmdClearDevices();
                    break;

                case CommandCode.Konv2CmdEndSoftUpgrade:
                    result = new Commands.Requests.Konv2CmdEndSoftUpgrade();
                    break;

                case CommandCode.Konv2CmdEndUpdateListOfDevices:
                    result = new Commands.Requests.Konv2CmdEndUpdateListOfDevices();
                    break;

                case CommandCode.Konv2CmdListOfDevices:
                    result = new Commands.Requests.Konv2CmdListOfDevices();
                    break;

                case CommandCode.Konv2CmdListienAndSendWmbus:
                    result = new Commands.Requests.Konv2CmdListienAndSendWmbus();
                    break;

                case CommandCode.Konv2CmdListienWmbus:
                    result = new Commands.Requests.Konv2CmdListienWmbus();
                    break;

                case CommandCode.Konv2CmdRamTest:
                    result = new Commands.Requests.Konv2CmdRamTest();
                    break;

                case CommandCode.Konv2CmdReadAfcOffset:
                    result = new Commands.Requests.Konv2CmdReadAfcOffset();
                    break;

                case CommandCode.Konv2CmdReadDevices:
                    result = new Commands.Requests.Konv2CmdReadDevices();
                    break;

                case CommandCode.Konv2CmdSetAfcOffset:
                    result = new Commands.Requests.Konv2CmdSetAfcOffset();
                    break;

                case CommandCode.Konv2CmdSoftUpgrade:
                    result = new Commands.Requests.Konv2CmdSoftUpgrade();
                    break;

                case CommandCode.Konv2CmdStatus:
                    result = new Commands.Requests.Konv2CmdStatus();
                    break;

                case CommandCode.Konv2CmdUpdateListOfDevices:
                    result = new Commands.Requests.Konv2CmdUpdateListOfDevices();
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }

            result.Decode(encodedData);
            return result;
        }   

        /// <summary>
        /// Same mapping for responses; when hasStatus is true, the leading status byte is removed
        /// before the payload is decoded.
        /// </summary>
        protected CommandDataBase DecodeResponseData(CommandCode cmd, byte[] encodedData, bool hasStatus)
        {
            CommandDataBase result;

            switch (cmd)
            {
                case CommandCode.Konv2CmdBeginSoftUpgrade:
                    result = new Commands.Responses.Konv2CmdBeginSoftUpgrade();
                    break;

                case CommandCode.Konv2CmdBeginUpdateListOfDevices:
                    result = new Commands.Responses.Konv2CmdBeginUpdateListOfDevices();
                    break;

                case CommandCode.Konv2CmdClearDevices:
                    result = new Commands.Responses.Konv2CmdClearDevices();
                    break;

                case CommandCode.Konv2CmdEndSoftUpgrade:
                    result = new Commands.Responses.Konv2CmdEndSoftUpgrade();
                    break;

                case CommandCode.Konv2CmdEndUpdateListOfDevices:
                    result = new Commands.Responses.Konv2CmdEndUpdateListOfDevices();
                    break;

                case CommandCode.Konv2CmdListOfDevices:
                    result = new Commands.Responses.Konv2CmdListOfDevices();
                    break;

                case CommandCode.Konv2CmdListienAndSendWmbus:
                    result = new Commands.Responses.Konv2CmdListienAndSendWmbus();
                    break;

                case CommandCode.Konv2CmdListienWmbus:
                    result = new Commands.Responses.Konv2CmdListienWmbus();
                    break;

                case CommandCode.Konv2CmdRamTest:
                    result = new Commands.Responses.Konv2CmdRamTest();
                    break;

                case CommandCode.Konv2CmdReadAfcOffset:
                    result = new Commands.Responses.Konv2CmdReadAfcOffset();
                    break;

                case CommandCode.Konv2CmdReadDevices:
                    result = new Commands.Responses.Konv2CmdReadDevices();
                    break;

                case CommandCode.Konv2CmdSetAfcOffset:
                    result = new Commands.Responses.Konv2CmdSetAfcOffset();
                    break;

                case CommandCode.Konv2CmdSoftUpgrade:
                    result = new Commands.Responses.Konv2CmdSoftUpgrade();
                    break;

                case CommandCode.Konv2CmdStatus:
                    result = new Commands.Responses.Konv2CmdStatus();
                    break;

                case CommandCode.Konv2CmdUpdateListOfDevices:
                    result = new Commands.Responses.Konv2CmdUpdateListOfDevices();
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
            
            // Example: payload [status, a, b] is decoded as [a, b]; payload [status] alone is
            // decoded as an empty array.
            if (hasStatus)
            {
                // remove status
                byte[] dataWithoutStatus = encodedData.GetSubArray(1, encodedData.Length - 1);
                result.Decode(dataWithoutStatus);
            }
            else
            {
                result.Decode(encodedData); 
            }

            return result;
        }

        /// <summary>
        /// Header layout: byte 0 frame number, byte 1 command code with bit 0x80 for responses,
        /// bytes 2-3 length, payload from byte 4. Trailing bytes after the payload are not read
        /// here.
        /// </summary>
        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) throw new Exception("Invalid encoded data size");

            FrameNumber = encodedData[0];

            // Checked before anything else is read, so the rest of the header is ignored for a bad
            // frame number.
            if (FrameNumber > 13)
            {
                throw new Exception("FrameNumber is incorrect. It must be between 0 - 12 ");
            }

            Lfield = encodedData.ToUInt16(2, true); // Lfield velkost encodedData
            var commandByte = encodedData[1];

            IsResponse = (commandByte & 0x80) == 0x80;

            if (IsResponse)
            {
                var hasStatus = false;
                byte[] realEncodedData;

                // A status byte is assumed when the payload is one byte long or the code with bit
                // 0x80 cleared is 2.
                if (Lfield == 1 || (commandByte ^ 0x80) == 2)
                {
                    Status = (StatusCodes)encodedData[4];
                    hasStatus = true;

                    // With Lfield above 1, the slice still starts with the status byte, which
                    // DecodeResponseData strips; with Lfield 1, only the status byte is passed.
                    realEncodedData = Lfield > 1
                        ? encodedData.GetSubArray(4, Lfield)
                        : new[] { (byte)Status.Value };
                }
                else
                {
                    // Without a status, Lfield 0 gives an empty payload; Lfield 1 never reaches
                    // here.
                    realEncodedData = Lfield > 1
                        ? encodedData.GetSubArray(4, Lfield)
                        : ArrayExtension.Empty;
                }

                // XOR clears the response bit that is known to be set: 0x85 becomes command 5.
                CommandData = DecodeResponseData((CommandCode)(commandByte ^ 0x80), realEncodedData, hasStatus);  

                if (hasStatus)
                {
                    var resp = CommandData as CommandDataResponse<CommandCode, StatusCodes>;
                    if (resp == null)
                    {
                        throw new Exception("Response is incorrect format");
                    }

                    // Copied after decoding, so the status stays on the response object rather
                    // than only on the frame.
                    resp.StatusCode = Status.Value;
                }

            }
            else // request
            {
                // Requests carry no status byte, so the payload is exactly Lfield bytes from
                // offset 4.
                var realEncodedData = Lfield > 0
                       ? encodedData.GetSubArray(4, Lfield)
                       : ArrayExtension.Empty;

                CommandData = DecodeRequestData((CommandCode)commandByte, realEncodedData);
            }

            // An error recorded on the decoded command object is raised here, with that object's
            // exception as the inner one.
            if (CommandData.HasError)
            {
                throw new Exception("CommandData has error", CommandData.Exception);
            }
        }

        protected override byte[] OnEncode()
        {
            // The payload is encoded first because its length goes into the header.
            CommandData.Encode();

            if (CommandData.HasError)
            {
                throw new Exception("CommandData has error", CommandData.Exception);
            }

            // A null payload counts as zero bytes, giving a four-byte header with length 0.
            var dataLength = CommandData.EncodedData != null
                ? CommandData.EncodedData.Length
                : 0;

            var dataWithHeader = new byte[dataLength + 4];

            if (CommandData.IsRequest)
            {
                var req = CommandData as CommandDataRequest<CommandCode>;
                if (req == null)
                {
                    throw new Exception("commandData is null");
                }

                dataWithHeader[1] = (byte) req.Code;
            }
            else
            {
                var resp = CommandData as CommandDataResponse<CommandCode, StatusCodes>;
                if (resp == null)
                {
                    throw new Exception("commandData is null");
                }

                // Bit 0x80 marks a response; decoding tests and clears the same bit.
                dataWithHeader[1] = (byte)((byte)resp.Code | (0x80));
            }

            if (FrameNumber != 0)
            {
                dataWithHeader[0] = FrameNumber;
            }
            
            // The two length bytes go in swapped order into bytes 2 and 3; OnDecode reads them
            // back with ToUInt16(2, true).
            var header = ((ushort)dataLength).GetBytes();
            dataWithHeader[2] = header[1];
            dataWithHeader[3] = header[0];

            if ((CommandData.EncodedData != null) && (CommandData.EncodedData.Length > 0))
            {
                Buffer.BlockCopy(CommandData.EncodedData, 0, dataWithHeader, 4, CommandData.EncodedData.Length);
            }

            var crc = new Crc16();
            // The CRC covers header and payload, and the result is header, payload, CRC.
            return crc.AppendCrc(dataWithHeader);
        }
    }
}
