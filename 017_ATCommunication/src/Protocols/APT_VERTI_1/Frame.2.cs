/*
 * Converts between raw frames and command or response objects for this protocol. A frame is one
 * code byte, then the payload, then a two-byte CRC computed over everything before it. On decode
 * the CRC is checked first, then bit 7 of the code byte picks either the response table or the
 * command table, and the payload goes to that class's byte constructor. On encode the CommandData
 * object is encoded first, then wrapped with its code and a fresh CRC. The byte constructor and
 * the CommandDataBase constructor run Decode or Encode at once, so CommandData is filled when they
 * return.
 */
using System;
using AT.Checksum;
using Apt.Utils.Checksum;
using AT.Communication.Protocols.APT_VERTI_1.Commands.Commands;
using Responses = AT.Communication.Protocols.APT_VERTI_1.Commands.Responses;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Protocols.Frames;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_VERTI_1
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

        public Frame(CommandDataBase commandData)
        {
            // CommandData must be set before Encode, since OnEncode reads it.
            CommandData = commandData;
            Encode();
        }

        #endregion

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) throw new ArgumentNullException("encodedData");
            // Three bytes is the smallest frame: a code byte and a two-byte CRC around an empty
            // payload.
            if (encodedData.Length < 3) throw new ArgumentOutOfRangeException("encodedData");

            Crc16 crc16 = new Crc16();
            // CheckCrc is given the whole frame, CRC bytes included, and a mismatch stops decoding
            // before the code byte is read.
            if (!crc16.CheckCrc(encodedData)) throw new ArgumentException("Invalid CRC", "encodedData");

            byte commandCode = encodedData[0];
            if (IsResponse(commandCode))
            {
                // A code byte of 0x84 has bit 7 set and decodes as response code 0x04; the payload
                // is the Length - 3 bytes starting at index 1, between the code byte and the CRC.
                CommandData = DecodeResponse((CommandCodes)(commandCode & ~(1 << 7)), encodedData.GetSubArray(1, encodedData.Length - 3));
            }
            else
            {
                // Codes below 0x80 are requests and are cast directly; a value with no case in
                // DecodeCommand raises ArgumentException.
                CommandData = DecodeCommand((CommandCodes)commandCode, encodedData.GetSubArray(1, encodedData.Length - 3));
            }
        }

        protected override byte[] OnEncode()
        {
            if (CommandData == null) throw new InvalidOperationException(string.Format("{0} is null", "CommandData"));
            // Re-encodes the payload on every frame encode, so EncodedData matches the object's
            // current fields.
            CommandData.Encode();
            // Encoding failures are read from HasError and rethrown with the data object's
            // Exception as the inner exception, so a bad payload never yields a frame.
            if (CommandData.HasError) throw new InvalidOperationException("Unable to encode command", CommandData.Exception);

            // Three extra bytes: one for the code at index 0 and two at the end for the CRC; a
            // 4-byte payload gives a 7-byte frame.
            byte[] result = new byte[CommandData.EncodedData.Length + 3];
            // IsRequest selects the cast. Requests must derive from CommandBase and responses from
            // ResponseBase, or the cast throws InvalidCastException. Responses get bit 7 set, so
            // code 0x04 is sent as 0x84.
            if (CommandData.IsRequest) result[0] = (byte)((CommandBase)CommandData).Code;
            else result[0] = (byte)((byte)((Responses.ResponseBase)CommandData).Code | (1 << 7));

            CommandData.EncodedData.CopyTo(result, 1);
            Crc16 crc16 = new Crc16();
            // The CRC is computed over the code byte and payload, which is all but the last two
            // bytes, and then written into those last two bytes.
            crc16.CalculateCrc(result, 0, result.Length - 2).CopyTo(result, result.Length - 2);
            return result;
        }

        private static bool IsResponse(byte command)
        {
            // Bit 7 set marks a response, so bytes 0x80 to 0xFF qualify.
            return command >= (1 << 7);
        }

        /// <summary>
        /// Maps a response code, with bit 7 already cleared, to its response class built from the
        /// payload; SnifferResult and ReportEvent appear only here and not in DecodeCommand.
        /// </summary>
        private CommandDataBase DecodeResponse(CommandCodes commandCode, byte[] encodedData)
        {
            switch (commandCode)
            {
                case CommandCodes.ReadRegister:
                    return new Responses.ReadRegister(encodedData);
                case CommandCodes.WriteRegister:
                    return new Responses.WriteRegister(encodedData);
                case CommandCodes.ClearRegister:
                    return new Responses.ClearRegister(encodedData);
                case CommandCodes.DeviceControl:
                    return new Responses.DeviceControl(encodedData);
                case CommandCodes.SnifferControl:
                    return new Responses.SnifferControl(encodedData);
                case CommandCodes.SnifferResult:
                    return new Responses.SnifferResult(encodedData);
                case CommandCodes.TaskListAdd:
                    return new Responses.TaskListAdd(encodedData);
                case CommandCodes.TaskListRemove:
                    return new Responses.TaskListRemove(encodedData);
                case CommandCodes.TaskListClear:
                    return new Responses.TaskListClear(encodedData);
                case CommandCodes.TaskListStatus:
                    return new Responses.TaskListStatus(encodedData);
                case CommandCodes.SyncTimestamps:
                    return new Responses.SyncTimestamps(encodedData);
                case CommandCodes.ReportEvent:
                    return new Responses.ReportEvent(encodedData);
                case CommandCodes.EnterBootload:
                    return new Responses.EnterBootload(encodedData);
                default:
                    throw new ArgumentException("Invalid command code", "encodedData");
            }
        }

        /// <summary>
        /// Maps a request code to its command class; the unqualified names resolve to the
        /// Commands.Commands namespace, while response classes go through the Responses alias.
        /// </summary>
        private CommandDataBase DecodeCommand(CommandCodes commandCode, byte[] encodedData)
        {
            switch (commandCode)
            {
                case CommandCodes.ReadRegister:
                    return new ReadRegister(encodedData);
                case CommandCodes.WriteRegister:
                    return new WriteRegister(encodedData);
                case CommandCodes.ClearRegister:
                    return new ClearRegister(encodedData);
                case CommandCodes.DeviceControl:
                    return new DeviceControl(encodedData);
                case CommandCodes.SnifferControl:
                    return new SnifferControl(encodedData);
                case CommandCodes.TaskListAdd:
                    return new TaskListAdd(encodedData);
                case CommandCodes.TaskListRemove:
                    return new TaskListRemove(encodedData);
                case CommandCodes.TaskListClear:
                    return new TaskListClear(encodedData);
                case CommandCodes.TaskListStatus:
                    return new TaskListStatus(encodedData);
                case CommandCodes.SyncTimestamps:
                    return new SyncTimestamps(encodedData);
                case CommandCodes.EnterBootload:
                    return new EnterBootload(encodedData);
                default:
                    throw new ArgumentException("Invalid command code", "encodedData");
            }
        }
    }
}
