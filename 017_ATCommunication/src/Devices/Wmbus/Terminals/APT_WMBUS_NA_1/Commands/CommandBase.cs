/*
 * Base for the APT_WMBUS_NA_1 commands: subclasses build the request frame, and each response is
 * decoded into the device before success is reported.
 */
using AT.Communication.Procedures.Bases.Commands;
using AT.Communication.Protocols.Frames;
using AT.Communication.Protocols.Wmbus;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_WMBUS_NA_1.Commands
{
    internal abstract class CommandBase : SendFrameCommandBase
    {
        protected CommandBase(Device terminalDevice)
            : base(terminalDevice, false)
        {
        }

        #region Overrides of CommandBase

        internal override void ResponseReceived(FrameBase frameBase)
        {
            Frame wmbusFrame = ExtractWmbusFrame(frameBase);

            // Decode runs before OnCompleted, so completion listeners see the decoded state.
            TerminalDevice.Decode(wmbusFrame);

            OnCompleted(CommandStatus.CompletedSuccessfully, null);
        }

        #endregion
    }
}
