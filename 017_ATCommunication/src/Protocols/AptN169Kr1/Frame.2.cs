/*
 * Frame whose constructors at once encode a given request or response, or decode a received byte
 * array. Decoding always builds a Konv2CmdReadDevices command, whatever the bytes contain, and
 * lets it parse the payload. A decode that leaves the command with an error is rethrown as an
 * exception wrapping the command's own exception.
 */
using System;
using AT.Checksum;
using Apt.Utils.Checksum;
using AT.Communication.Protocols;
using AT.Communication.Protocols.AptN169Kr1;
using AT.Communication.Protocols.AptN169Kr1.Commands.Responses;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Protocols.Frames;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AptN169Kr1
{
    public class Frame : FrameBase
    {
        #region Frame properties

        /// <summary>
        /// true if frame is response, otherwise false (request)
        /// </summary>
        public Boolean IsResponse { get; private set; }

        public StatusCodes? Status { get; protected set; }

        public UInt16 Lfield { get; private set; }

        #endregion

        #region Constructors

        public Frame(){}

        public Frame(CommandDataRequest<Commands.CommandCode> request)
        {
            CommandData = request;
            Encode();
        }

        public Frame(CommandDataResponse<Commands.CommandCode,StatusCodes> response)
        {
            CommandData = response;
            Encode();
        }

        public Frame(byte[] bytesWithoutNet0)
        {
            Decode(bytesWithoutNet0);
        }
        #endregion

        #region Overriden methods

        protected override void OnDecode(byte[] encodedData)
        {
            // A null array throws, but a plain Exception is used rather than
            // ArgumentNullException.
            if (encodedData == null)
                throw new Exception("Invalid encoded data size");
                // The command type is fixed here, and no code byte is inspected to choose it.
                CommandData = new Konv2CmdReadDevices();
            CommandData.Decode(encodedData);

            // Turns a recorded decode error into a thrown exception and keeps the original as the
            // inner exception.
            if (CommandData.HasError)
                throw new Exception("CommandData has error", CommandData.Exception);
        }

        #endregion
    }
}
