/*
 * Base for commands that send one frame to a terminal device through the communication handler.
 * OnRun asks the subclass for the frame through CreateFrame on the first run, or on every run when
 * alwaysCreateNewFrame is set; otherwise a rerun of the same command resends the frame object it
 * already built. ExtractWmbusFrame lets subclasses get a wM-Bus frame from a response that is one
 * directly or carries one inside a BT1 or APT_VERTI_1 payload.
 */
using System;
using AT.Communication.Devices.Wmbus;
using AT.Communication.Protocols.APT_VERTI_1.Commands.Responses;
using AT.Communication.Protocols.BT1.Commands.Answers;
using AT.Communication.Protocols.Frames;

namespace AT.Communication.Procedures.Bases.Commands
{
    internal abstract class SendFrameCommandBase : CommandBase
    {
        protected TerminalDeviceBase TerminalDevice { get; private set; }

        readonly bool _alwaysCreateNewFrame;

        FrameBase _frame;

        /// <summary>
        /// ProcedureBase reads this flag to count retransmissions and, for timed-out runs,
        /// timeouts.
        /// </summary>
        internal bool IsRetransmission { get; set; }

        protected SendFrameCommandBase(TerminalDeviceBase terminalDevice, bool alwaysCreateNewFrame)
        {
            if (terminalDevice == null) throw new ArgumentNullException(nameof(terminalDevice));

            TerminalDevice = terminalDevice;
            _alwaysCreateNewFrame = alwaysCreateNewFrame;
        }

        protected abstract FrameBase CreateFrame(TerminalDeviceBase terminalDevice);

        internal override void OnRun(CommunicationHandlerBase communicationHandler, TimeSpan timeout)
        {
            if (communicationHandler == null) throw new ArgumentNullException(nameof(communicationHandler));

            if (_frame == null || _alwaysCreateNewFrame)
            {
                _frame = CreateFrame(TerminalDevice);
            }

            communicationHandler.RunRequest(TerminalDevice, _frame, timeout);
        }

        protected Protocols.Wmbus.Frame ExtractWmbusFrame(FrameBase frameBase)
        {
            var wmbusFrame = frameBase as Protocols.Wmbus.Frame;
            if (wmbusFrame != null)
            {
                return wmbusFrame;
            }

            // Each probe returns null on a type mismatch, so the method falls through to the next
            // form and finally returns null when none match.
            var saveReadReg = (frameBase as Protocols.BT1.Frame)?.CommandData as PsionCmdSaveReadRegT2;
            if (saveReadReg != null)
            {
                return saveReadReg.WmbusFrame;
            }

            var snifferResult = (frameBase as Protocols.APT_VERTI_1.Frame)?.CommandData as SnifferResult;
            if (snifferResult != null)
            {
                return snifferResult.SniffedFrame.Frame;
            }
                
            return null;
        }
    }
}
