/*
 * Danfoss frame whose payload is a single answer or request object, and whose bytes are exactly
 * that object's encoded bytes. When built from bytes, it checks the CRC and treats byte 0 as a
 * response if it is a known status, otherwise as a request. It then picks the concrete class by
 * command code and lets that class decode the same array. When built from an object, it encodes
 * the object and takes its result. Errors end up in the frame's Exception, because
 * EncodedDataBase.Decode and Encode catch what OnDecode and OnEncode throw.
 */
using System;
using AT.Checksum;
using Apt.Utils.Checksum;
using AT.Communication.Protocols.CommandsData;
using Answers = AT.Communication.Protocols.Danfoss.Commands.Answers;
using Requests = AT.Communication.Protocols.Danfoss.Commands.Requests;
using AT.Communication.Protocols.Danfoss.Data;
using AT.Communication.Protocols.Frames;

namespace AT.Communication.Protocols.Danfoss
{
    /// <summary>
    /// Ramka komunikacyjna - w przypadku Danfossa to po prostu komenda lub odpowiedŸ
    /// </summary>
    public class Frame : FrameBase
    {

        #region Properties

        /// <summary>
        /// Gets or sets zawartoœæ ramki
        /// </summary>
        public new CommandDataBase CommandData { get; set; }

        /// <summary>
        /// Gets a value indicating whether odpowiedŸ lub ¿¹danie.
        /// </summary>
        public bool IsResponse { get; private set; }

        /// <summary>
        /// Gets status response (or null if there is IsRequest = true)
        /// </summary>
        public StatusCodes? Status { get; protected set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Decode does not throw here. Bad input leaves HasError true, so callers must check it
        /// after construction.
        /// </summary>
        public Frame(byte[] encodedData)
        {
            Decode(encodedData);
        }

        public Frame(CommandDataRequest<CommandCodes> request)
        {
            CommandData = request;
            IsResponse = false;
            Encode();
        }

        /// <summary>
        /// Status is not copied from the response's StatusCode. It stays null unless the frame is
        /// decoded.
        /// </summary>
        public Frame(CommandDataResponse<CommandCodes, StatusCodes> response)
        {
            CommandData = response;
            IsResponse = true;
            Encode();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Maps a command code to its answer class and builds it with the parsed status. It then
        /// hands the answer the whole frame array, so the answer re-checks the CRC and reads status
        /// and Data itself. An unknown code throws ArgumentOutOfRangeException.
        /// </summary>
        protected CommandDataBase DecodeResponseData(CommandCodes cmd, byte[] encodedData,
                                                     StatusCodes status)
        {
            CommandDataBase commandData;
            switch (cmd)
            {
                case CommandCodes.DanfossCmdEepromRead16Bit:
                    commandData = new Answers.DanfossCmdEepromRead16Bit(status);
                    break;
                case CommandCodes.DanfossCmdEepromWrite16Bit:
                    commandData = new Answers.DanfossCmdEepromWrite16Bit(status);
                    break;
                case CommandCodes.DanfossCmdEepromWriteHighByte:
                    commandData = new Answers.DanfossCmdEepromWriteHighByte(status);
                    break;
                case CommandCodes.DanfossCmdEepromWriteLowByte:
                    commandData = new Answers.DanfossCmdEepromWriteLowByte(status);
                    break;
                case CommandCodes.DanfossCmdRamRead16Bit:
                    commandData = new Answers.DanfossCmdRamRead16Bit(status);
                    break;
                case CommandCodes.DanfossCmdRamWrite16Bit:
                    commandData = new Answers.DanfossCmdRamWrite16Bit(status);
                    break;
                case CommandCodes.DanfossCmdRamWriteHighByte:
                    commandData = new Answers.DanfossCmdRamWriteHighByte(status);
                    break;
                case CommandCodes.DanfossCmdRamWriteLowByte:
                    commandData = new Answers.DanfossCmdRamWriteLowByte(status);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            // Decode keeps its errors in commandData.Exception instead of throwing, so the caller
            // must check HasError.
            commandData.Decode(encodedData);
            return commandData;
        }

        /// <summary>
        /// Same dispatch for requests. It uses the parameterless constructors and lets Decode fill
        /// Address and Data from the full frame array.
        /// </summary>
        protected CommandDataBase DecodeRequestData(CommandCodes cmd, byte[] encodedData)
        {
            CommandDataBase commandData;
            switch (cmd)
            {
                case CommandCodes.DanfossCmdEepromRead16Bit:
                    commandData = new Requests.DanfossCmdEepromRead16Bit();
                    break;
                case CommandCodes.DanfossCmdEepromWrite16Bit:
                    commandData = new Requests.DanfossCmdEepromWrite16Bit();
                    break;
                case CommandCodes.DanfossCmdEepromWriteHighByte:
                    commandData = new Requests.DanfossCmdEepromWriteHighByte();
                    break;
                case CommandCodes.DanfossCmdEepromWriteLowByte:
                    commandData = new Requests.DanfossCmdEepromWriteLowByte();
                    break;
                case CommandCodes.DanfossCmdRamRead16Bit:
                    commandData = new Requests.DanfossCmdRamRead16Bit();
                    break;
                case CommandCodes.DanfossCmdRamWrite16Bit:
                    commandData = new Requests.DanfossCmdRamWrite16Bit();
                    break;
                case CommandCodes.DanfossCmdRamWriteHighByte:
                    commandData = new Requests.DanfossCmdRamWriteHighByte();
                    break;
                case CommandCodes.DanfossCmdRamWriteLowByte:
                    commandData = new Requests.DanfossCmdRamWriteLowByte();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            commandData.Decode(encodedData);
            return commandData;
        }

        /// <summary>
        /// Sprawdza czy dany status wystêpuje w przypadku Danfossa
        /// </summary>
        /// <param name="code">Nieprzetworzony status</param>
        /// <returns>
        /// W przypadku, gdy status jest odpowiedni zwracany jest obiekty <see cref="StatusCodes"/>. W przeciwnym
        /// razie wartoœæ NULL
        /// </returns>
        protected StatusCodes? CheckStatusCode(byte code)
        {
            // Only the seven listed values give a result. Any other byte returns null, which
            // OnDecode reads as a request.
            StatusCodes? result = null;
            switch (code)
            {
                case (byte)StatusCodes.AnswerFromRequest:
                    result = StatusCodes.AnswerFromRequest;
                    break;

                case (byte)StatusCodes.CommunicationError:
                    result = StatusCodes.CommunicationError;
                    break;

                case (byte)StatusCodes.InvalidDate:
                    result = StatusCodes.InvalidDate;
                    break;

                case (byte)StatusCodes.NonExistingCircuit:
                    result = StatusCodes.NonExistingCircuit;
                    break;

                case (byte)StatusCodes.NonExistingMode:
                    result = StatusCodes.NonExistingMode;
                    break;

                case (byte)StatusCodes.NonExistingPort:
                    result = StatusCodes.NonExistingPort;
                    break;

                case (byte)StatusCodes.UnknownValue:
                    result = StatusCodes.UnknownValue;
                    break;
            }

            return result;
        }

        #endregion Methods

        #region EncodedData Overrides

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException("encodedData");
            }
            var crc = new Crc8();
            // A failed CRC throws FormatException, and Decode stores it in the frame's Exception.
            if (!crc.CheckCrc(encodedData))
            {
                throw new FormatException("Invalid CRC");
            }
            // A known status in byte 0 means a response with the command code in byte 1. Otherwise
            // byte 0 is a request's command code, so a request whose code equals a listed status
            // value would be read as a response.
            StatusCodes? status = CheckStatusCode(encodedData[0]);
            byte cmdChar;
            if (status.HasValue)
            {
                IsResponse = true;
                Status = status.Value;
                cmdChar = encodedData[1];
            }
            else
            {
                IsResponse = false;
                cmdChar = encodedData[0];
            }

            // status.Value is read only when IsResponse is true, and IsResponse is set true only
            // when status has a value.
            CommandData = IsResponse ? DecodeResponseData((CommandCodes)cmdChar, encodedData, status.Value) : DecodeRequestData((CommandCodes)cmdChar, encodedData);
            // A payload decode error is rethrown with the payload's exception as InnerException,
            // so it reaches the frame's Exception.
            if (CommandData.HasError && CommandData != null)
            {
                throw new Exception("CommandData has error", CommandData.Exception);
            }
        }

        /// <summary>
        /// A null CommandData throws NullReferenceException here, which Encode catches into
        /// Exception.
        /// </summary>
        protected override byte[] OnEncode()
        {
            //enkodowanie komendy
            CommandData.Encode();
            // The payload caught its own encode error, so it is rethrown here to reach the frame.
            if (CommandData.HasError)
            {
                throw new Exception("CommandData has error", CommandData.Exception);
            }
            // IsRequest decides which generic base the payload must derive from. A payload built
            // on other command or status types fails the cast and is rejected.
            if (CommandData.IsRequest)
            {
                if (CommandData as CommandDataRequest<CommandCodes> == null)
                {
                    throw new Exception("commandData is null");
                }
            }
            else if (CommandData as CommandDataResponse<CommandCodes, StatusCodes> == null)
            {
                throw new Exception("commandData is null");
            }
            // The payload's bytes become the frame's bytes unchanged.
            return CommandData.EncodedData;
        }

        #endregion EncodedData Overrides
    }
}
