/*
 * Closing command of every Ceris procedure shown here, sending the frame from
 * Device.GetSndNkeFrame.
 */
using AT.Communication.Procedures.Bases.Commands;
using AT.Communication.Protocols.Frames;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures.Commands
{
    class SndNkeCommand : CommandBase
    {
        public SndNkeCommand(Device terminalDevice, bool alwaysCreateNewFrame)
            : base(terminalDevice, alwaysCreateNewFrame)
        {
        }

        protected override FrameBase CreateFrame(TerminalDeviceBase terminalDevice)
        {
            // Success is reported before the frame is even returned, so this step's completion
            // does not depend on any reply.
            OnCompleted(CommandStatus.CompletedSuccessfully, null);
            return ((Device)terminalDevice).GetSndNkeFrame(); 
        }
    }
}
