/*
 * Wraps commands and answers in frames made of a leading byte, a code byte, the payload and a
 * two-byte CRC. Decoding checks the CRC, reads the code at index 1, and uses bit 7 to pick the
 * answer or command class, which receives the payload. Encoding copies the data object's
 * EncodedData after the code and appends the CRC. The typed constructors encode immediately and
 * the byte constructor decodes.
 */
using System;
using AT.Checksum;
using Apt.Utils.Checksum;
using Answers = AT.Communication.Protocols.APT_VERTI_2.Commands.Answers;
using AT.Communication.Protocols.APT_VERTI_2.Commands.Commands;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Protocols.Frames;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_VERTI_2
{
    public class Frame : FrameBase
    {
        #region Constructors

        public Frame()
        {
        }

        public Frame(byte[] encodedData)
        {
            Decode(encodedData);
        }

        public Frame(CommandDataRequest<CommandCodes> command)
        {
            CommandData = command;
            Encode();
        }

        public Frame(CommandDataResponse<CommandCodes, StatusCodes> answer)
        {
            CommandData = answer;
            Encode();
        }

        #endregion

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) throw new ArgumentNullException("encodedData");
            // Four bytes is the minimum: the leading byte, the code byte and the CRC around an
            // empty payload.
            if (encodedData.Length < 4) throw new ArgumentOutOfRangeException("encodedData");

            Crc16 crc16 = new Crc16();
            // CheckCrc receives the whole frame, and a mismatch throws FormatException before any
            // field is read.
            if (!crc16.CheckCrc(encodedData)) throw new FormatException("Invalid CRC");

            // Byte 0 is not read when decoding.
            byte commandCode = encodedData[1];
            // The payload is Length - 4 bytes from index 2, so a 6-byte frame has a 2-byte payload
            // at indices 2 and 3.
            byte[] data = encodedData.GetSubArray(2, encodedData.Length - 4);
            // Code 0x82 has bit 7 set and decodes as answer code 0x02, while 0x02 decodes as a
            // command; unknown codes raise ArgumentOutOfRangeException.
            CommandData = (IsAnswerCode(commandCode)) ? DecodeAnswer((CommandCodes)(commandCode & ~(1 << 7)), data) : DecodeCommand((CommandCodes)commandCode, data);
        }

        protected override byte[] OnEncode()
        {
            if (CommandData == null) throw new InvalidOperationException("No command data.");
            // Existing EncodedData is reused as it is; Encode runs only when none is present, and
            // if EncodedData is still null afterwards the data object's Exception is attached.
            if (CommandData.EncodedData == null) CommandData.Encode();
            if (CommandData.EncodedData == null) throw new InvalidOperationException("Command data has error.", CommandData.Exception);

            // Four bytes more than the payload; index 0 is never written and stays zero.
            byte[] result = new byte[CommandData.EncodedData.Length + 4];

            CommandDataRequest<CommandCodes> command = CommandData as CommandDataRequest<CommandCodes>;
            // Requests write their code unchanged and answers get bit 7 set; a CommandData of
            // neither type leaves the code byte at zero.
            if (command != null) result[1] = (byte)command.Code;
            else
            {
                CommandDataResponse<CommandCodes, StatusCodes> answer = CommandData as CommandDataResponse<CommandCodes, StatusCodes>;
                if (answer != null) result[1] = (byte)((byte)answer.Code | (1 << 7));
            }

            Array.Copy(CommandData.EncodedData, 0, result, 2, CommandData.EncodedData.Length);
            // The CRC covers every byte except the last two, including the zero leading byte, and
            // is written into those last two.
            Array.Copy(new Crc16().CalculateCrc(result, 0, result.Length - 2), 0, result, result.Length - 2, 2);

            return result;
        }

        private static CommandDataBase DecodeCommand(CommandCodes commandCode, byte[] data)
        {
            switch (commandCode)
            {
                case CommandCodes.WriteRegisters:
                    return new WriteRegisters(data);
                case CommandCodes.ReadRegisters:
                    return new ReadRegisters(data);
                case CommandCodes.SetServer:
                    return new SetServer(data);
                case CommandCodes.Disconnect:
                    return new Disconnect(data);
                case CommandCodes.UpdateFirmware:
                    return new UpdateFirmware(data);
                default:
                    throw new ArgumentOutOfRangeException("commandCode", commandCode, "Command code not supported.");
            }
        }

        private static CommandDataBase DecodeAnswer(CommandCodes commandCode, byte[] data)
        {
            switch (commandCode)
            {
                case CommandCodes.WriteRegisters:
                    return new Answers.WriteRegisters(data);
                case CommandCodes.ReadRegisters:
                    return new Answers.ReadRegisters(data);
                case CommandCodes.SetServer:
                    return new Answers.SetServer(data);
                case CommandCodes.Disconnect:
                    return new Answers.Disconnect(data);
                case CommandCodes.UpdateFirmware:
                    return new Answers.UpdateFirmware(data);
                default:
                    throw new ArgumentOutOfRangeException("commandCode", commandCode, "Command code not supported.");
            }
        }

        private static bool IsAnswerCode(byte commandCode)
        {
            // True for codes 0x80 and above.
            return (commandCode & (1 << 7)) > 0;
        }
    }
}
