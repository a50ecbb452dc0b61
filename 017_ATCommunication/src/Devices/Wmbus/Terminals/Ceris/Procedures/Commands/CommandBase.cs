/*
 * Shared response handling for the Ceris commands: the incoming frame is unwrapped to a wM-Bus
 * frame and decoded into the terminal device, then the command completes successfully or with the
 * device's error.
 */
using AT.Communication.Exceptions;
using AT.Communication.Protocols.Frames;
using AT.Communication.Procedures.Bases.Commands;
using AT.Communication.Protocols.Wmbus;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures.Commands
{
    internal abstract class CommandBase : SendFrameCommandBase
    {
        public CommandBase(TerminalDeviceBase terminalDevice, bool alwaysCreateNewFrame)
            : base(terminalDevice, alwaysCreateNewFrame)
        {

        }

        internal override void ResponseReceived(FrameBase frameBase)
        {
            var wmbusFrame = ExtractWmbusFrame(frameBase);
            TerminalDevice.Decode(wmbusFrame);

            if (TerminalDevice.HasError)
            {
                var terminalDeviceException = TerminalDevice.Error;

                // An error that is not an AtException, or a null Error, is wrapped in a new
                // AtException with UnknownError, so the error branch always reports an
                // AtException.
                if (terminalDeviceException is AtException)
                {
                    OnCompleted(CommandStatus.Error, terminalDeviceException);
                }
                else
                {
                    OnCompleted(CommandStatus.Error, new AtException(AtErrorCodes.UnknownError, terminalDeviceException));
                }
            }
            else
            {
                OnCompleted(CommandStatus.CompletedSuccessfully, null);
            }
        }
    }
}
