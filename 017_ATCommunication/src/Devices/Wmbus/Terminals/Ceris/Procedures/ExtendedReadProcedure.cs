/*
 * Reads the frame groups selected in framesToRead with two commands per group: a SendFrameCommand
 * built by GetSndUd1Frame, then a RequestResponseCommand. Groups are always queued in the same
 * order, and a single SndNkeCommand is appended at the end.
 */
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Enums;
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures.Commands;
using AT.Communication.Procedures.Bases;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures
{
    public class ExtendedReadProcedure : ProcedureBase
    {
        public ExtendedReadProcedure(
            FramesToRead framesToRead,
            DateTime? timeToSet,
            CommunicationHandlerBase communicationHandler,
            Device terminalDevice,
            int maxNumberOfDeviceConnectionAttempts,
            TimeSpan timeout)
            : base(communicationHandler, terminalDevice, maxNumberOfDeviceConnectionAttempts, timeout)
        {
            // The checks run in a fixed order, so the order in which flags were combined does not
            // matter; e.g. Basic | History yields SendFrame(Basic), RequestResponse,
            // SendFrame(History), RequestResponse, SndNke.
            if (framesToRead.HasFlag(FramesToRead.Basic))
            {
                // useSndUd2 is false, so GetSndUd1Frame builds the request and the
                // RequestResponseCommand that follows sends GetReqUd2Frame.
                AppendCommand(new SendFrameCommand(OperationCodes.Basic, false, terminalDevice, false, timeToSet: timeToSet));
                AppendCommand(new RequestResponseCommand(terminalDevice, false));
            }
            if (framesToRead.HasFlag(FramesToRead.Statistical))
            {
                AppendCommand(new SendFrameCommand(OperationCodes.Statistical, false, terminalDevice, false, timeToSet: timeToSet));
                AppendCommand(new RequestResponseCommand(terminalDevice, false));
            }
            if (framesToRead.HasFlag(FramesToRead.History))
            {
                AppendCommand(new SendFrameCommand(OperationCodes.History, false, terminalDevice, false, timeToSet: timeToSet));
                AppendCommand(new RequestResponseCommand(terminalDevice, false));
            }
            if (framesToRead.HasFlag(FramesToRead.HistoryMax))
            {
                AppendCommand(new SendFrameCommand(OperationCodes.HistoryMax, false, terminalDevice, false, timeToSet: timeToSet));
                AppendCommand(new RequestResponseCommand(terminalDevice, false));
            }
            if (framesToRead.HasFlag(FramesToRead.Configuration))
            {
                AppendCommand(new SendFrameCommand(OperationCodes.ConfigRead, false, terminalDevice, false, timeToSet: timeToSet));
                AppendCommand(new RequestResponseCommand(terminalDevice, false));
            }

            // Added regardless of flags, so an empty framesToRead still gives a one-command
            // procedure.
            AppendCommand(new SndNkeCommand(terminalDevice, false));
        }
    }
}
