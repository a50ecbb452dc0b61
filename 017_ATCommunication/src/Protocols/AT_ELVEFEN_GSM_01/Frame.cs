/*
 * Builds and parses one binary frame of this protocol. A frame holds a 2-byte length, a command
 * byte whose 0x80 bit marks a response, a status byte in responses only, the command payload, and
 * a CRC appended by Crc16. To encode, the frame asks the held CommandData object to encode itself
 * and wraps its bytes. To decode, it checks the CRC, chooses the request or answer class for the
 * command byte through DecodeRequestData or DecodeResponseData, and lets that object decode the
 * payload. In both directions, an error reported by the command object becomes an exception.
 */
using System;
using AT.Checksum;
using Apt.Utils.Checksum;
using AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Answers;
using AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Requests;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Protocols.Frames;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_ELVEFEN_GSM_01
{
    public class Frame : FrameBase
    {
        /// <summary>
        /// Holds the request or response this frame carries. It is set by the constructors or by
        /// decoding, and OnEncode reads it.
        /// </summary>
        public CommandDataBase CommandData { get; protected set; }
        public bool IsResponse { get; protected set; }
        /// <summary>
        /// Status, Code and IsResponse are filled only by decoding, and Status only for responses.
        /// OnEncode takes these values from CommandData instead.
        /// </summary>
        public byte? Status { get; protected set; }
        /// <summary>
        /// Raw command byte as received, including the 0x80 response bit, so a ReadRegisters answer
        /// gives 0x82.
        /// </summary>
        public byte Code { get; protected set; }

        public Frame() {}

        /// <summary>
        /// Encoding starts in the constructor, so the request must already hold all its values, and
        /// an encoding error surfaces as an exception from the constructor.
        /// </summary>
        public Frame(CommandDataRequest<byte> request)
        {
            CommandData = request;
            Encode();
        }

        public Frame(CommandDataResponse<byte, byte> response)
        {
            CommandData = response;
            Encode();
        }

        /// <summary>
        /// Expects the whole received frame, from the length field through the CRC.
        /// </summary>
        public Frame(byte[] bytesWithoutNet0)
        {
            Decode(bytesWithoutNet0);
        }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
                throw new ArgumentNullException("encodedData");
            // The CRC is checked over the whole array before any field is read, so a corrupt frame
            // fails here and never reaches the command classes.
            if (!new Crc16().CheckCrc(encodedData))
                throw new FormatException("Invalid CRC");

            // The length counts the command byte, the status byte of a response and the payload,
            // but not the length field itself or the CRC.
            var length = encodedData.ToUInt16(0, true);
            Code = encodedData[2];

            var command = encodedData[2];
            // Bit 0x80 marks a response, so command byte 0x82 is the answer to ReadRegisters and
            // 0x02 is the request.
            IsResponse = (command & 0x80) == 0x80;

            if (IsResponse)
            {
                if (length < 2) throw new FormatException("Lfield is less than 2");
                Status = encodedData[3];
                // The response payload starts after the length, command and status bytes, so it is
                // length minus 2 bytes taken from offset 4. For example, length 5 yields 3 payload
                // bytes at offsets 4 to 6, and length 2 yields an empty subarray.
                byte[] data = length - 1 > 0 ? encodedData.GetSubArray(4, length - 2) : ArrayExtension.Empty;
                // The flag is cleared so the plain code from CommandCodes selects the answer
                // class, and the status byte is copied onto the answer after it has decoded.
                var resp = DecodeResponseData((byte)(command ^ 0x80), data);
                resp.StatusCode = Status.Value;
                CommandData = resp;
            }
            else
            {
                if (length < 1) throw new FormatException("Lfield is less than 1");
                // A length of 9 gives 8 payload bytes from offset 3, and a length of 1 means a
                // bare command with an empty payload.
                byte[] data = length - 1 > 0 ? encodedData.GetSubArray(3, length - 1) : ArrayExtension.Empty;
                CommandData = DecodeRequestData(command, data);
            }

            // Turns an error recorded on the command object during its decode into an exception,
            // with that error as the inner exception.
            if (CommandData.HasError) throw new Exception("CommandData has error", CommandData.Exception);
        }

        protected override byte[] OnEncode()
        {
            // The command object serialises its own payload first, and its EncodedData may be null
            // or empty for commands that send nothing.
            CommandData.Encode();

            if (CommandData.HasError) throw new Exception("CommandData has error", CommandData.Exception);
            var cmdDataLength = CommandData.EncodedData != null ? CommandData.EncodedData.Length : 0;
            // One is added for the command byte, and one more for the status byte of a response;
            // e.g. a request with 8 payload bytes gives len 9 and a 11-byte buffer before the CRC.
            var len = (ushort)(cmdDataLength + (CommandData.IsRequest ? 1 : 2));

            // Leaves room for the 2 length bytes plus len bytes; AppendCrc then returns a longer
            // array with the CRC added.
            var ret = new byte[len + 2];
            BitConverterExtension.GetBytes(len, true, ret, 0); //2 bytes len

            if (CommandData.IsRequest)
            {
                var commandRq = CommandData as CommandDataRequest<byte>;
                // Thrown when CommandData reports itself as a request but is not a
                // CommandDataRequest<byte>; the response branch below does the same for
                // CommandDataResponse<byte, byte>.
                if (commandRq == null) throw new Exception("commandData is null");
                ret[2] = commandRq.Code;
            }
            else
            {
                var commandRp = CommandData as CommandDataResponse<byte, byte>;
                if (commandRp == null) throw new Exception("commandData is null");
                ret[2] = (byte)(commandRp.Code | 0x80); //set IsResponse flag
                // The status byte sits between the flagged command byte and the payload, only in
                // responses.
                ret[3] = (byte)commandRp.StatusCode;
            }

            // The payload goes right after the command byte, at offset 3, in a request, and after
            // the status byte, at offset 4, in a response, matching the offsets OnDecode reads
            // from.
            if (CommandData.EncodedData != null && CommandData.EncodedData.Length != 0)
                Buffer.BlockCopy(CommandData.EncodedData, 0, ret, CommandData.IsRequest ? 3 : 4, CommandData.EncodedData.Length);

            ret = (new Crc16()).AppendCrc(ret);

            return ret;

        }
        /// <summary>
        /// Maps a request command byte to a new empty request object and lets that object decode
        /// its own payload. The method is virtual so a derived frame can add codes. Any code
        /// without a case, including Clock and the test codes, throws ArgumentOutOfRangeException.
        /// </summary>
        protected virtual CommandDataBase DecodeRequestData(byte cmd, byte[] encodedData)
        {
            CommandDataBase ret;
            switch (cmd)
            {
                case CommandCodes.WriteRegisters:
                    ret = new Commands.Requests.CmdWriteRegs();
                    break;
                case CommandCodes.ReadRegisters:
                    ret = new Commands.Requests.CmdReadRegs();
                    break;
                case CommandCodes.ReadSampleBuffer:
                    ret = new Commands.Requests.CmdReadSampleBuffer();
                    break;
                case CommandCodes.ReadNextSampleBuffer:
                    ret = new Commands.Requests.CmdReadNextSampleBuffer();
                    break;
                case CommandCodes.ClearAndReadNextSampleBuffer:
                    ret = new Commands.Requests.CmdClearAndReadNextSampleBuffer();
                    break;
                case CommandCodes.ForceTransmission:
                    ret = new Commands.Requests.CmdForceTransmission();
                    break;
                case CommandCodes.CloseTransmission:
                    ret = new Commands.Requests.CmdCloseTransmission();
                    break;
                case CommandCodes.ReadEventsDetails:
                    ret = new Commands.Requests.CmdReadEventsDetails();
                    break;
                case CommandCodes.ClearEventsDetails:
                    ret = new Commands.Requests.CmdClearEventsDetails();
                    break;
                case CommandCodes.TestGsmRanges:
                    ret = new Commands.Requests.CmdTestGsmRanges();
                    break;
                case CommandCodes.SwitchToSerialBootloader:
                    ret = new Commands.Requests.CmdSwitchToSerialBootloader();
                    break;
                case CommandCodes.SwitchToWirelessBootloader:
                    ret = new Commands.Requests.CmdSwitchToWirelessBootloader();
                    break;
                case CommandCodes.BootMassErase:
                    ret = new Commands.Requests.CmdBootMassErase();
                    break;
                case CommandCodes.BootProgramMemoryAndVerify:
                    ret = new Commands.Requests.CmdBootProgramMemoryAndVerify();
                    break;
                case CommandCodes.BootVersion:
                    ret = new Commands.Requests.CmdBootVersion();
                    break;
                case CommandCodes.ExitSerialBootloader:
                    ret = new Commands.Requests.CmdExitSerialBootloader();
                    break;
                case CommandCodes.CalculateFlashCrc:
                    ret = new Commands.Requests.CmdCalculateFlashCrc();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            ret.Decode(encodedData);
            return ret;
        }

        /// <summary>
        /// Performs the same mapping for answers, and is called with the 0x80 bit already cleared.
        /// OnDecode sets the returned object's StatusCode after this method returns.
        /// </summary>
        protected virtual CommandDataResponse<byte, byte> DecodeResponseData(byte cmd, byte[] encodedData)
        {
            CommandDataResponse<byte, byte> ret;
            switch (cmd)
            {
                case CommandCodes.WriteRegisters:
                    ret = new Commands.Answers.CmdWriteRegs();
                    break;
                case CommandCodes.ReadRegisters:
                    ret = new Commands.Answers.CmdReadRegs();
                    break;
                case CommandCodes.ReadSampleBuffer:
                    ret = new Commands.Answers.CmdReadSampleBuffer();
                    break;
                case CommandCodes.ReadNextSampleBuffer:
                    ret = new Commands.Answers.CmdReadNextSampleBuffer();
                    break;
                case CommandCodes.ClearAndReadNextSampleBuffer:
                    ret = new Commands.Answers.CmdClearAndReadNextSampleBuffer();
                    break;
                case CommandCodes.ForceTransmission:
                    ret = new Commands.Answers.CmdForceTransmission();
                    break;
                case CommandCodes.CloseTransmission:
                    ret = new Commands.Answers.CmdCloseTransmission();
                    break;
                case CommandCodes.ReadEventsDetails:
                    ret = new Commands.Answers.CmdReadEventsDetails();
                    break;
                case CommandCodes.ClearEventsDetails:
                    ret = new Commands.Answers.CmdClearEventsDetails();
                    break;
                case CommandCodes.TestGsmRanges:
                    ret = new Commands.Answers.CmdTestGsmRanges();
                    break;
                case CommandCodes.SwitchToSerialBootloader:
                    ret = new Commands.Answers.CmdSwitchToSerialBootloader();
                    break;
                case CommandCodes.SwitchToWirelessBootloader:
                    ret = new Commands.Answers.CmdSwitchToWirelessBootloader();
                    break;
                case CommandCodes.BootMassErase:
                    ret = new Commands.Answers.CmdBootMassErase();
                    break;
                case CommandCodes.BootProgramMemoryAndVerify:
                    ret = new Commands.Answers.CmdBootProgramMemoryAndVerify();
                    break;
                case CommandCodes.BootVersion:
                    ret = new Commands.Answers.CmdBootVersion();
                    break;
                case CommandCodes.ExitSerialBootloader:
                    ret = new Commands.Answers.CmdExitSerialBootloader();
                    break;
                case CommandCodes.CalculateFlashCrc:
                    ret = new Commands.Answers.CmdCalculateFlashCrc();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            ret.Decode(encodedData);
            return ret;
        }
    }
}
