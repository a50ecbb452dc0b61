/*
 * Builds a read procedure in which each selected frame type is sent with SendFrameCommand using
 * useSndUd2 false, so GetSndUd1Frame is used. Each send is followed explicitly by a
 * RequestResponseCommand, and the procedure ends with SndNkeCommand. Frame types are appended in a
 * fixed order (Basic, Statistical, History, HistoryMax, Configuration) however the flags were
 * combined, and each gets the same optional time to set.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Enums;
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures.Commands;
using AT.Communication.Procedures.Bases;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures
{
    public class ExtendedReadProcedure : ProcedureBase
    {
        public ExtendedReadProcedure(FramesToRead framesToRead, DateTime? timeToSet, CommunicationHandlerBase communicationHandler, Device terminalDevice, int maxNumberOfDeviceConnectionAttempts, TimeSpan timeout)
            : base(communicationHandler, terminalDevice, maxNumberOfDeviceConnectionAttempts, timeout)
        {
            // Example: framesToRead = Basic | History appends five commands: Basic send, request,
            // History send, request, then SndNke. When none of the five flags is present, only the
            // SndNkeCommand is appended.
            if (framesToRead.HasFlag(FramesToRead.Basic))
            {
                AppendCommand(new SendFrameCommand(OperationCodes.Basic, false, terminalDevice, false, timeToSet));
                AppendCommand(new RequestResponseCommand(terminalDevice));
            }

            if (framesToRead.HasFlag(FramesToRead.Statistical))
            {
                AppendCommand(new SendFrameCommand(OperationCodes.Statistical, false, terminalDevice, false, timeToSet));
                AppendCommand(new RequestResponseCommand(terminalDevice));
            }

            if (framesToRead.HasFlag(FramesToRead.History))
            {
                AppendCommand(new SendFrameCommand(OperationCodes.History, false, terminalDevice, false, timeToSet));
                AppendCommand(new RequestResponseCommand(terminalDevice));
            }

            if (framesToRead.HasFlag(FramesToRead.HistoryMax))
            {
                AppendCommand(new SendFrameCommand(OperationCodes.HistoryMax, false, terminalDevice, false, timeToSet));
                AppendCommand(new RequestResponseCommand(terminalDevice));
            }
            
            if (framesToRead.HasFlag(FramesToRead.Configuration))
            {
                AppendCommand(new SendFrameCommand(OperationCodes.ConfigRead, false, terminalDevice, false, timeToSet));
                AppendCommand(new RequestResponseCommand(terminalDevice));
            }

            // Appended unconditionally, so every extended read ends with SndNkeCommand.
            AppendCommand(new SndNkeCommand(terminalDevice));
        }
    }
}
