/*
 * Command whose outgoing frame comes from Device.GetReqUd1Frame; CommandBase decodes the answer.
 */
using AT.Communication.Protocols.Frames;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures.Commands
{
    class RequestErrorsCommand : CommandBase
    {
        /// <summary>
        /// Accepts any TerminalDeviceBase, but CreateFrame casts it to the Ceris Device and throws
        /// InvalidCastException for other types.
        /// </summary>
        public RequestErrorsCommand(TerminalDeviceBase terminalDevice, bool alwaysCreateNewFrame)
            : base(terminalDevice, alwaysCreateNewFrame)
        {
        }

        protected override FrameBase CreateFrame(TerminalDeviceBase terminalDevice)
        {
            return ((Device)terminalDevice).GetReqUd1Frame();
        }
    }
}
