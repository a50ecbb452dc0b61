/*
 * Command that sends Device.GetReqUd2Frame; ExtendedReadProcedure appends one after each
 * SendFrameCommand, and CommandBase decodes the answer.
 */
using AT.Communication.Protocols.Frames;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures.Commands
{
    class RequestResponseCommand : CommandBase
    {
        public RequestResponseCommand(Device terminalDevice, bool alwaysCreateNewFrame)
            : base(terminalDevice, alwaysCreateNewFrame)
        {
        }

        protected override FrameBase CreateFrame(TerminalDeviceBase terminalDevice)
        {
            return ((Device)terminalDevice).GetReqUd2Frame();
        }
    }
}
