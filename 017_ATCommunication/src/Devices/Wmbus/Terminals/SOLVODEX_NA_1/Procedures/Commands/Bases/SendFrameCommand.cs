using System;
using AT.Communication.Exceptions;
using AT.Communication.Procedures.Bases;
using AT.Communication.Procedures.Bases.Commands;
using AT.Communication.Protocols.Frames;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.ApplicationData.Headers;
using AT.Communication.Protocols.Wmbus.Data;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures.Commands.Bases
{
    /// <summary>
    /// Sends one wM-Bus frame built by the device and decodes the answer into the device.
    /// </summary>
    internal abstract class SendFrameCommand : SendFrameCommandBase
    {
        /// <summary>
        /// The two lowest status bits hold the application state.
        /// </summary>
        private const byte ApplicationStatusMask = 0x03;

        protected new Device TerminalDevice => (Device)base.TerminalDevice;

        protected SendFrameCommand(Device terminalDevice) : base(terminalDevice, false)
        {
        }

        /// <summary>
        /// An answer whose application status is AnyApplicationError completes the command with
        /// AtErrorCodes.AnyApplicationError, which makes ProcedureOmsBase read the error. Busy or
        /// abnormal state is reported as DeviceApplicationError. The other status bits (power,
        /// permanent and temporary errors) reach the device's WmbusStatus and do not fail the
        /// command.
        /// </summary>
        internal override void ResponseReceived(FrameBase frameBase)
        {
            var wmbusFrame = ExtractWmbusFrame(frameBase);
            TerminalDevice.Decode(wmbusFrame);
            var applicationStatus = wmbusFrame.ApplicationData?.Header is IApplicationDataHeader header
                ? (StatusCodes)(header.Status & ApplicationStatusMask)
                : StatusCodes.NoErrr;
            if (applicationStatus == StatusCodes.AnyApplicationError)
            {
                OnCompleted(CommandStatus.Error, new AtException(AtErrorCodes.AnyApplicationError));
            }
            else if (applicationStatus != StatusCodes.NoErrr)
            {
                OnCompleted(CommandStatus.Error, new AtException(AtErrorCodes.DeviceApplicationError));
            }
            else if (TerminalDevice.HasError)
            {
                OnCompleted(CommandStatus.Error, ToAtException(TerminalDevice.Error));
            }
            else
            {
                OnCompleted(CommandStatus.CompletedSuccessfully, null);
            }
        }

        /// <summary>
        /// Errors that are not AtException are wrapped as UnknownError, keeping the original as the
        /// inner exception.
        /// </summary>
        protected static AtException ToAtException(Exception exception)
        {
            return exception as AtException ?? new AtException(AtErrorCodes.UnknownError, exception);
        }

        internal override void OnRun(CommunicationHandlerBase communicationHandler, TimeSpan timeout)
        {
            if (communicationHandler == null)
            {
                throw new ArgumentNullException(nameof(communicationHandler));
            }
            var wmbusFrame = CreateFrame(TerminalDevice);
            communicationHandler.RunRequest(TerminalDevice, wmbusFrame, timeout);
        }

        protected override FrameBase CreateFrame(TerminalDeviceBase terminalDevice)
        {
            return CreateFrame((Device)terminalDevice);
        }

        protected abstract Frame CreateFrame(Device terminalDevice);
    }
}
