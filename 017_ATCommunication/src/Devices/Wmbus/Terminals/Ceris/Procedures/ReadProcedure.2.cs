/*
 * Builds a read procedure where each selected frame type is sent as a SendFrameCommand with
 * useSndUd2 true, so read operations go out through GetSndUd2Frame. Unlike ExtendedReadProcedure,
 * no separate RequestResponseCommand follows each one. Frames are appended in the order Basic,
 * Statistical, History, HistoryMax, Configuration, and SndNkeCommand is always appended last.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Enums;
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures.Commands;
using AT.Communication.Procedures.Bases;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures
{
    public class ReadProcedure : ProcedureBase
    {
        public ReadProcedure(FramesToRead framesToRead, DateTime? timeToSet, CommunicationHandlerBase communicationHandler, Device terminalDevice, int maxNumberOfDeviceConnectionAttempts, TimeSpan timeout)
            : base(communicationHandler, terminalDevice, maxNumberOfDeviceConnectionAttempts, timeout)
        {
            // Example: framesToRead = Statistical | Configuration appends three commands:
            // Statistical, ConfigRead, then SndNke. Statistical comes first regardless of how the
            // caller combined the flags.
            if (framesToRead.HasFlag(FramesToRead.Basic))
            {
                AppendCommand(new SendFrameCommand(OperationCodes.Basic, true, terminalDevice, false, timeToSet));
            }

            if (framesToRead.HasFlag(FramesToRead.Statistical))
            {
                AppendCommand(new SendFrameCommand(OperationCodes.Statistical, true, terminalDevice, false, timeToSet));
            }

            if (framesToRead.HasFlag(FramesToRead.History))
            {
                AppendCommand(new SendFrameCommand(OperationCodes.History, true, terminalDevice, false, timeToSet));
            }

            if (framesToRead.HasFlag(FramesToRead.HistoryMax))
            {
                AppendCommand(new SendFrameCommand(OperationCodes.HistoryMax, true, terminalDevice, false, timeToSet));
            }

            if (framesToRead.HasFlag(FramesToRead.Configuration))
            {
                AppendCommand(new SendFrameCommand(OperationCodes.ConfigRead, true, terminalDevice, false, timeToSet));
            }

            AppendCommand(new SndNkeCommand(terminalDevice));
        }
    }
}
