/*
 * Frame for this protocol in which decoding always treats the bytes as a Konv2CmdReadDevices
 * response. OnEncode throws NotSupportedException.
 */
using System;
using AT.Communication.Exceptions;
using AT.Communication.Protocols.AptN169Kr1.Commands.Responses;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Protocols.Frames;

namespace AT.Communication.Protocols.AptN169Kr1
{
    public class Frame : FrameBase
    {
        public bool IsResponse { get; private set; }

        public StatusCodes? Status { get; protected set; }

        public ushort Lfield { get; private set; }

        public Frame()
        {
        }

        public Frame(CommandDataRequest<Commands.CommandCode> request)
        {
            CommandData = request;

            Encode();
        }

        public Frame(CommandDataResponse<Commands.CommandCode, StatusCodes> response)
        {
            CommandData = response;

            Encode();
        }

        public Frame(byte[] bytesWithoutNet0)
        {
            Decode(bytesWithoutNet0);
        }

        protected override void OnDecode(byte[] encodedData)
        {
            // Null input throws; any other data is decoded as a Konv2CmdReadDevices response
            // whatever its command.
            if (encodedData == null) throw new Exception("Invalid encoded data size");

            CommandData = new Konv2CmdReadDevices();
            CommandData.Decode(encodedData);

            // A decode failure that the command data recorded is raised here, wrapping the
            // original exception.
            if (CommandData.HasError) throw new Exception("CommandData has error", CommandData.Exception);
        }

        protected override byte[] OnEncode()
        {
            throw new NotSupportedException();
        }
    }
}
