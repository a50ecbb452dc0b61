using System;
using AT.Communication.Exceptions;
using AT.Communication.Procedures.Bases;
using AT.Communication.Procedures.Bases.Commands;
using AT.Communication.Protocols.Frames;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.ApplicationData.Headers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Commands.Bases
{
	/// <summary>
	/// SendFrameCommand class.
	/// </summary>
	internal abstract class SendFrameCommand : SendFrameCommandBase
	{
		/// <summary>
		/// Gets the terminal device.
		/// </summary>
		protected new Device TerminalDevice => (Device)base.TerminalDevice;

		/// <summary>
		/// Initializes a new instance of the <see cref="SendFrameCommand"/> class.
		/// </summary>
		/// <param name="terminalDevice">The terminal device.</param>
		protected SendFrameCommand(Device terminalDevice) : base(terminalDevice, false)
		{
		}

		/// <summary>
		/// Respones received.
		/// </summary>
		/// <param name="frameBase">The frame base.</param>
		internal override void ResponseReceived(FrameBase frameBase)
		{
			var wmbusFrame = ExtractWmbusFrame(frameBase);

			// Decode runs before the status checks because HasError and Error are read from the
			// device afterwards.
			TerminalDevice.Decode(wmbusFrame);

			// The meter's application status is checked before the device error, so a non-zero
			// status reports DeviceApplicationError even when the device also holds an error. A
			// missing ApplicationData or a header that is not IApplicationDataHeader falls through
			// to the device check.
			if (wmbusFrame.ApplicationData?.Header is IApplicationDataHeader header && header.Status != (byte)Protocols.Wmbus.Data.StatusCodes.NoErrr)
			{
				OnCompleted(CommandStatus.Error, new AtException(AtErrorCodes.DeviceApplicationError));
			}
			else if (TerminalDevice.HasError)
			{
				var exception = TerminalDevice.Error;

				if (exception is AtException)
				{
					OnCompleted(CommandStatus.Error, exception);
				}
				else
				{
					// Errors that are not AtException are wrapped as UnknownError, keeping the
					// original as the inner exception.
					OnCompleted(CommandStatus.Error, new AtException(AtErrorCodes.UnknownError, exception));
				}
			}
			else
			{
				OnCompleted(CommandStatus.CompletedSuccessfully, null);
			}
		}

		/// <summary>
		/// Called when run.
		/// </summary>
		/// <param name="communicationHandler">The communication handler.</param>
		/// <param name="timeout">The timeout.</param>
		internal override void OnRun(CommunicationHandlerBase communicationHandler, TimeSpan timeout)
		{
			// Rejects a null handler before any frame is built.
			if (communicationHandler == null)
			{
				throw new ArgumentNullException(nameof(communicationHandler));
			}

			var wmbusFrame = CreateFrame(TerminalDevice);

			communicationHandler.RunRequest(TerminalDevice, wmbusFrame, timeout);
		}

		/// <summary>
		/// Creates the frame.
		/// </summary>
		/// <param name="terminalDevice">The terminal device.</param>
		/// <returns>Wmbus frame.</returns>
		protected override FrameBase CreateFrame(TerminalDeviceBase terminalDevice)
		{
			// Throws InvalidCastException if the device is not this terminal's Device type.
			return CreateFrame((Device)terminalDevice);
		}

		/// <summary>
		/// Creates the frame.
		/// </summary>
		/// <param name="terminalDevice">The terminal device.</param>
		/// <returns>Wmbus frame.</returns>
		protected abstract Frame CreateFrame(Device terminalDevice);
	}
}
