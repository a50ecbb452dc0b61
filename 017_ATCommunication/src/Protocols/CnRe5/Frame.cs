/*
 * Wraps one binary CnRe5 message. Decoding never reads a command byte from the input: it always
 * uses the fixed value 0x55 as the command and treats any input longer than one byte as a
 * response. It then builds the matching command object and throws if that object reports an error.
 * Encoding asks the command to encode itself, puts the command code byte in front for requests,
 * and copies the payload unchanged for responses. The typed constructors encode at once, the byte
 * constructor decodes at once, and the parameterless one does neither.
 */
using System;
using AT.Communication.Protocols.CnRe5.Commands;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Protocols.Frames;

namespace AT.Communication.Protocols.CnRe5
{
    public class Frame : FrameBase
    {
        public bool IsResponse { get; private set; }
        public StatusCodes? Status { get; protected set; }

        public Frame()
        {
        } //Frame()

        public Frame(CommandDataRequest<CommandCode> request)
        {
            CommandData = request;
            Encode();
        }

        public Frame(CommandDataResponse<CommandCode, StatusCodes> response)
        {
            CommandData = response;
            Encode();
        }

        public Frame(byte[] bytesWithoutNet0)
        {
            Decode(bytesWithoutNet0);
        } //Frame(byte[] bytesWithoutNet0)

        /// <summary>
        /// Both tables accept only CommandCode.CmdRead; any other code throws
        /// ArgumentOutOfRangeException. The chosen object then decodes the whole input.
        /// </summary>
        protected CommandDataBase DecodeRequestData(CommandCode cmd, byte[] encodedData)
        {
            CommandDataBase commandData;
            switch (cmd)
            {

                case CommandCode.CmdRead:
                    commandData = new Commands.Requests.CmdRead();
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
            commandData.Decode(encodedData);
            return commandData;
        } //CommandDataBase DecodeRequestData(CommandCode cmd, byte[] encodedData)

        protected CommandDataBase DecodeResponseData(CommandCode cmd, byte[] encodedData)
        {
            CommandDataBase commandData;
            switch (cmd)
            {
                
                case CommandCode.CmdRead:
                    commandData = new Commands.Responses.CmdRead();
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
            commandData.Decode(encodedData);
            return commandData;
        } //CommandDataBase DecodeResponseData(CommandCode cmd, byte[] encodedData)

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new Exception("Invalid encoded data size");
            } //if(encodedData == null)

            byte command = 0x55;  //sve citanja je iz raspberrija i glavna ploca to salje u cnre5 protokolu
            // Length alone decides the direction: zero or one byte is a request, two or more a
            // response. For example, an eight-byte input fills the four interface values of a
            // CmdRead response.
            IsResponse = encodedData.Length > 1;

            if (IsResponse)
            {
                CommandData = DecodeResponseData((CommandCode)command, encodedData);

                var response = CommandData as CommandDataResponse<CommandCode, StatusCodes>;
                if (response == null)
                {
                    throw new Exception("Response is incorrect format");
                }
                
                // Every decoded response is marked Ok here, and the same value is copied into the
                // response's StatusCode.
                Status = StatusCodes.Ok;
                response.StatusCode = Status.Value;
            }
            else
            {
                CommandData = DecodeRequestData((CommandCode)command, encodedData);
            }

            //Exception is encapsulated in CommandData, it is breaking point for last decode
            if (CommandData.HasError)
            {
                throw new Exception("CommandData has error", CommandData.Exception);
            }
        } //protected override void OnDecode(byte[] encodedData)

        protected override byte[] OnEncode()
        {
            CommandData.Encode();

            // A recorded exception on the command is rethrown here with the original as the inner
            // exception, so a failed encode yields no bytes.
            if (CommandData.HasError)
            {
                throw new Exception("CommandData has error", CommandData.Exception);
            }

            var encodedDataLength = CommandData.EncodedData != null ? CommandData.EncodedData.Length : 0;
            byte[] encoded = null;
            if (CommandData.IsRequest)
            {
                // Requests get one byte more than the payload, and the code goes in the first
                // byte. When a CmdRead request's EncodedData is null, the result is the single
                // code byte.
                encoded = new byte[encodedDataLength + 1];

                var reqCmd = CommandData as CommandDataRequest<CommandCode>;
                if (reqCmd == null)
                {
                    throw new Exception("commandData is null");
                }

                encoded[0] = (byte)reqCmd.Code;
            }
            else
            {
                // Responses carry no code byte. The payload is copied unchanged, and a null
                // payload gives an empty array.
                encoded = new byte[encodedDataLength];

                var responseCmd = CommandData as CommandDataResponse<CommandCode, StatusCodes>;
                if (responseCmd == null)
                {
                    throw new Exception("commandData is null");
                }

                if (CommandData.EncodedData != null)
                {
                    Array.Copy(CommandData.EncodedData, encoded, encodedDataLength);
                }
            }

            return encoded;
        } //protected override void OnEncode()
    } //class Frame : FrameBase
} //namespace AT.Communication.Protocols.CnRe5
