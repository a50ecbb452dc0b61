/*
 * Base for NFC commands to this terminal: a subclass builds the request frame, and the shared
 * response handler checks that the reply is a response. On status 0 it decodes the reply into the
 * device, on status 4 it passes the reply to DecodeErrors, and then it completes the command.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1_Nfc.NfcProcedures.Commands
{
    using System;
    using AT.Communication.Exceptions;
    using AT.Communication.Procedures.Bases.Commands;
    using AT.Communication.Protocols.Frames;

    internal abstract class SendNfcFrameCommand : SendFrameCommandBase
    {
        protected Device TerminalDevice { get { return (Device)base.TerminalDevice; } }

        protected SendNfcFrameCommand(Device terminalDevice, bool alwaysCreateNewFrame)
            : base(terminalDevice, alwaysCreateNewFrame)
        {
            // Constructing a command sets RadioNumber to 0 on the given device, which changes
            // shared device state before any frame is built.
            terminalDevice.RadioNumber = 0;
        }

        protected abstract Protocols.AptN169Ut1NfcV.NfcVFrame CreateFrame(Device terminalDevice);

        internal override void ResponseReceived(FrameBase frameBase)
        {
            Protocols.AptN169Ut1NfcV.NfcVFrame frame = (Protocols.AptN169Ut1NfcV.NfcVFrame)frameBase;

            if (!frame.IsResponse)
            {
                this.OnCompleted(CommandStatus.Error, new Exception("frame is not responce"));
                return;
            }

            Protocols.AptN169Ut1NfcV.Commands.Responses.N169ResponseBase responseFrame = (Protocols.AptN169Ut1NfcV.Commands.Responses.N169ResponseBase)frame.CommandData;

            if (responseFrame.StatusCode == 0)
            {
                this.TerminalDevice.DecodeNfcFrame(frame);

                if (this.TerminalDevice.HasError)
                {
                    var ex = this.TerminalDevice.Error as AtException;
                    // Errors with code RegisterHasError or RegisterNotFound do not fail the
                    // command; any other error, or one that is not an AtException, completes it
                    // with Error.
                    if (ex == null || (ex.ErrorCode != AtErrorCodes.RegisterHasError && ex.ErrorCode != AtErrorCodes.RegisterNotFound))
                    {
                        this.OnCompleted(CommandStatus.Error, this.TerminalDevice.Error);
                        return;
                    }
                }
            }
            else if (responseFrame.StatusCode == 4)
            {
                this.TerminalDevice.DecodeErrors(responseFrame);
            }

            // A status code other than 0 or 4 also reaches this completion, with nothing decoded.
            this.OnCompleted(CommandStatus.CompletedSuccessfully, null);
        }

        protected override Protocols.Frames.FrameBase CreateFrame(TerminalDeviceBase terminalDevice)
        {
            return this.CreateFrame((Device)terminalDevice);
        }
    }
}
