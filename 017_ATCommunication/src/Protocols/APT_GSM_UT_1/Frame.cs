/*
 * Encodes and decodes APT_GSM_UT_1 frames on top of the AT_ELVEFEN_GSM_01 frame. On decode the CRC
 * over the whole buffer is checked first. Byte 1 is the command byte, and bit 0x80 in it marks a
 * response. Responses carry a status byte at offset 2, and the payload ends before the two
 * trailing CRC bytes. The payload goes to the response class chosen by DecodeResponseData, while
 * request frames end in NotSupportedException. On encode the command data encodes itself, a net
 * byte and a code byte are put in front of its payload, and a CRC16 is appended.
 */
using System;

using AT.Checksum;

using Apt.Utils.Checksum;

using AT.Communication.Protocols.APT_GSM_UT_1.Commands.Requests;
using AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Answers;
using AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Requests;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;



namespace AT.Communication.Protocols.APT_GSM_UT_1
{
    /// <summary>
    /// Tridy instanci Apt přikazu.
    /// </summary>
    public class Frame : AT_ELVEFEN_GSM_01.Frame
    {

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the Frame class.
        /// </summary>
        /// <param name="request">Command instance of request command.</param>
        public Frame(CommandDataRequest<byte> request) : base(request)
        {
        }



        /// <summary>
        /// Initializes a new instance of the Frame class.
        /// </summary>
        /// <param name="response">Command instance of response command.</param>
        public Frame(CommandDataResponse<byte, byte> response) : base(response)
        {
        }



        /// <summary>
        /// Initializes a new instance of the Frame class.
        /// </summary>
        /// <param name="bytesWithoutNet0">Bytes without Net 0.</param>
        public Frame(byte[] bytesWithoutNet0) : base(bytesWithoutNet0)
        {
        }



        #endregion
        #region Protected methods

        /// <summary>
        /// Decodes frame.
        /// </summary>
        /// <param name="encodedData">Encoded frame.</param>
        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) throw new ArgumentNullException(nameof(encodedData));
            // The CRC is verified before any field is read, so a corrupted frame fails here with
            // FormatException.
            if (!new Crc16().CheckCrc(encodedData)) throw new FormatException("Invalid CRC");


            // Byte 0, the net byte that OnEncode writes as 0, is skipped. Code keeps the raw
            // command byte, including bit 0x80 for responses.
            Code = encodedData[1];
            var encodedCode = encodedData[1];
            // For example, 0xA2 is a response, while 0x22 is a ReadRegisters request.
            IsResponse = (encodedCode & 0x80) == 0x80;

            if (IsResponse)
            {
                // Five bytes is the smallest response: net, code, status and two CRC bytes, which
                // leaves an empty payload.
                if (encodedData.Length < 5) throw new FormatException("frame length is less than 5");

                Status = encodedData[2];
                // The payload runs from offset 3 up to the CRC. A 9-byte response gives a 4-byte
                // payload at offsets 3 to 6.
                var param = encodedData.Length >= 5 ? encodedData.GetSubArray(3, encodedData.Length - 5) : ArrayExtension.Empty;

                // Clearing bit 0x80 gives the plain code the switch expects, for example 0xA2 ^
                // 0x80 = 0x22.
                var commandData = DecodeResponseData((byte) (encodedCode ^ 0x80), param);
                // The status is set on the command after its payload has been decoded.
                commandData.StatusCode = encodedData[2];
                CommandData = commandData;
            }
            else
            {
                // A request needs at least net, code and two CRC bytes.
                if (encodedData.Length < 4) throw new FormatException("frame length is less than 4");

                // Request payload starts at offset 2, because requests have no status byte.
                var param = encodedData.Length >= 4 ? encodedData.GetSubArray(2, encodedData.Length - 4) : ArrayExtension.Empty;
                // DecodeRequestData throws NotSupportedException in this class, so every request
                // frame stops here.
                CommandData = DecodeRequestData(encodedCode, param);
            }

            if (CommandData.HasError)
            {
                // An error recorded by the command data during decoding is rethrown here, with
                // CommandData.Exception as the inner exception.
                throw new ArgumentException("CommandData has error", CommandData.Exception);
            }
        }



        /// <summary>
        /// Encodes frame.
        /// </summary>
        /// <returns>Encoded frame.</returns>
        protected override byte[] OnEncode()
        {
            // The command is encoded again on every frame encode, so the payload reflects its
            // current properties. A failure is read from HasError afterwards.
            CommandData.Encode();

            if (CommandData.HasError)
            {
                throw new InvalidOperationException("CommandData has error", CommandData.Exception);
            }

            // The buffer holds two header bytes plus the payload. A null payload gives a
            // header-only 2-byte buffer before the CRC is added.
            var buffer = new byte[(CommandData.EncodedData != null ? CommandData.EncodedData.Length : 0) + 2];
            
            if (CommandData.IsRequest)
            {
                var resp = CommandData as CommandDataRequest<byte>;
                // The cast is needed to read Code as a byte, and command data of another request
                // type is rejected here.
                if (resp == null) throw new InvalidOperationException("commandData is null");

                buffer[0] = 0; //Net = 0
                buffer[1] = resp.Code;
            }
            else
            {
                var resp = CommandData as CommandDataResponse<byte, byte>;
                if (resp == null) throw new InvalidOperationException("commandData is null");

                buffer[0] = 0; // Net = 0
                // Responses set bit 0x80, so WriteRegisters 0x21 goes out as 0xA1. No status byte
                // is written, so the payload follows the code directly.
                buffer[1] = (byte)(resp.Code | 0x80);
            }

            // A null or empty payload skips the copy and leaves only the header.
            if (CommandData.EncodedData != null && CommandData.EncodedData.Length != 0)
            {
                Buffer.BlockCopy(CommandData.EncodedData, 0, buffer, 2, CommandData.EncodedData.Length);
            }

            // The CRC follows header and payload, matching the two trailing bytes that OnDecode
            // leaves out of the payload.
            buffer = new Crc16().AppendCrc(buffer);

            return buffer;
        }



        /// <summary>
        /// Decodes data of Request frame.
        /// </summary>
        /// <param name="cmd">Code of command.</param>
        /// <param name="encodedData">Encoded data of command.</param>
        /// <returns>Decoded command.</returns>
        protected override CommandDataBase DecodeRequestData(byte cmd, byte[] encodedData)
        {
            // This class decodes only response frames, and OnDecode sends request frames here.
            throw new NotSupportedException();
        }



        /// <summary>
        /// Decodes data of Response frame.
        /// </summary>
        /// <param name="cmd">Code of command.</param>
        /// <param name="encodedData">Encoded data of command.</param>
        /// <returns>Decoded command.</returns>
        protected override CommandDataResponse<byte, byte> DecodeResponseData(byte cmd, byte[] encodedData)
        {
            CommandDataResponse<byte, byte> response;
            // Each of the sixteen codes 0x20 to 0x2F maps to its response class, which is created
            // empty and filled by Decode below.
            switch (cmd)
            {
                case CommandCodes.StartLocalSession:
                    response = new Commands.Responses.StartLocalSession();
                    break;

                case CommandCodes.WriteRegisters:
                    response = new Commands.Responses.WriteRegisters();
                    break;

                case CommandCodes.ReadRegisters:
                    response = new Commands.Responses.ReadRegisters();
                    break;

                case CommandCodes.ClearRegisters:
                    response = new Commands.Responses.ClearRegisters();
                    break;

                case CommandCodes.ReadSampleBuffer:
                    response = new Commands.Responses.ReadSampleBuffer();
                    break;

                case CommandCodes.ConfirmSampleBufferRead:
                    response = new Commands.Responses.ConfirmSampleBufferRead();
                    break;

                case CommandCodes.ForceTransmission:
                    response = new Commands.Responses.ForceTransmission();
                    break;

                case CommandCodes.CloseTransmission:
                    response = new Commands.Responses.CloseTransmission();
                    break;

                case CommandCodes.EnterPukAndNewPin:
                    response = new Commands.Responses.EnterPukAndNewPin();
                    break;

                case CommandCodes.TestCommSettings:
                    response = new Commands.Responses.TestCommSettings();
                    break;

                case CommandCodes.SwitchToWirelessBootloader:
                    response = new Commands.Responses.SwitchToWirelessBootloader();
                    break;

                case CommandCodes.ChangeSimPin:
                    response = new Commands.Responses.ChangeSimPin();
                    break;

                case CommandCodes.ClearRegisterWithMask:
                    response = new Commands.Responses.ClearRegistersWithMask();
                    break;

                case CommandCodes.ResetInterfaceState:
                    response = new Commands.Responses.ResetInterfaceState();
                    break;

                case CommandCodes.EnterStockMode:
                    response = new Commands.Responses.EnterStockMode();
                    break;

                case CommandCodes.BatteryService:
                    response = new Commands.Responses.BatteryService();
                    break;

                default:
                    // Any other code, for example 0x30 from a command byte of 0xB0, ends decoding
                    // with ArgumentOutOfRangeException.
                    throw new ArgumentOutOfRangeException();
            }

            // The payload passed here excludes the status byte, which OnDecode sets afterwards.
            response.Decode(encodedData);
            return response;
        }



        #endregion
    }
}
