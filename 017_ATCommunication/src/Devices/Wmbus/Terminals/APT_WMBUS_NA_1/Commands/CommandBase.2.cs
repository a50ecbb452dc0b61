/*
 * Abstract base for terminal commands: when a response frame arrives, its wireless M-Bus frame is
 * extracted, decoded by the terminal device, and the command is marked successfully completed.
 */
using AT.Communication.Procedures.Bases.Commands;
using AT.Communication.Protocols.Frames;
using AT.Communication.Protocols.Wmbus;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_WMBUS_NA_1.Commands
{
	internal abstract class CommandBase : SendFrameCommandBase
	{
		protected CommandBase(Device terminalDevice) : base(terminalDevice, false)
		{
		}

		internal override void ResponseReceived(FrameBase frameBase)
		{
			var response = ExtractWmbusFrame(frameBase);
			TerminalDevice.Decode(response);
			// Runs after Decode, so the device has processed the response before completion is
			// reported.
			OnCompleted(CommandStatus.CompletedSuccessfully);
		}
	}
}
