/*
 * Base for AT_Wmbus_16_1 commands that send one frame and wait for one reply. OnRun asks the
 * subclass's typed CreateFrame for the request and passes it to the communication handler.
 * ResponseReceived decodes the reply into the device and then finishes the command with an error
 * or with success.
 */
using System;

using AT.Communication.Exceptions;
using AT.Communication.Procedures.Bases;
using AT.Communication.Procedures.Bases.Commands;
using AT.Communication.Protocols.Frames;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.ApplicationData.Headers;
using AT.Communication.Protocols.Wmbus.ApplicationData.Headers.Handlers;


namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Commands.Bases
{
    #region Class SendFrameCommand

    internal abstract class SendFrameCommand : SendFrameCommandBase
    {
        /// <summary>
        /// Typed view of the base device; the cast fails if the base holds a device of another
        /// type.
        /// </summary>
        protected Device TerminalDevice
        {
            get {return (Device)base.TerminalDevice;}
        }


        /// <summary>
        /// expectSeveralResponses is false, so a single reply completes the command.
        /// </summary>
        protected SendFrameCommand(Device terminalDevice):
            base(terminalDevice,
                 expectSeveralResponses: false) {}


        internal override void ResponseReceived(FrameBase frameBase)
        {
            Frame wmbusFrame = ExtractWmbusFrame(frameBase);

            // Decoding runs before the status checks, so the device state is updated even when the
            // reply reports an error.
            TerminalDevice.Decode(wmbusFrame);

            // An application-header status other than NoErrors ends the command with
            // DeviceApplicationError and takes priority over any decode error. A frame with no
            // header, or with a header of another type, skips this branch.
            if (wmbusFrame.ApplicationData != null &&
                wmbusFrame.ApplicationData.Header  != null &&
                    wmbusFrame.ApplicationData.Header is IApplicationDataHeader &&
                        ((IApplicationDataHeader)wmbusFrame.ApplicationData.Header).Status != ApplicationDataHeaderStatuses.NoErrors)
            {
                // Device can not execute the task:
                OnCompleted(CommandStatus.Error, new AtException(AtErrorCodes.DeviceApplicationError));
            } else
            {
                // Errors raised while decoding are reported here; an error that isn't an
                // AtException is wrapped in UnknownError, so callers always receive an
                // AtException.
                if (TerminalDevice.HasError)
                {
                    Exception error = TerminalDevice.Error;
                    if (error is AtException)
                    {
                        OnCompleted(CommandStatus.Error, error);
                    } else
                    {
                        OnCompleted(CommandStatus.Error, new AtException(AtErrorCodes.UnknownError, error));
                    }
                } else
                {
                    OnCompleted(CommandStatus.CompletedSuccessfully);
                }
            }
        }

        internal override void OnRun(CommunicationHandlerBase communicationHandler, TimeSpan timeout)
        {
            if (communicationHandler == null)
                throw new ArgumentNullException("communicationHandler");

            Frame requestFrame = CreateFrame(TerminalDevice);
            communicationHandler.RunRequest(TerminalDevice, requestFrame, timeout);
        }

        /// <summary>
        /// Adapts the base signature to the typed abstract method; passing a device of another type
        /// throws InvalidCastException.
        /// </summary>
        protected override FrameBase CreateFrame(TerminalDeviceBase terminalDevice)
        {
            return CreateFrame((Device)terminalDevice);
        }

        protected abstract Frame CreateFrame(Device terminalDevice);
    }

    #endregion
}
