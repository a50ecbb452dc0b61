/*
 * Reads the frame groups selected in framesToRead with one SendFrameCommand per group, with
 * useSndUd2 set to true, and no separate request command. The order is fixed: Basic, Statistical,
 * History, HistoryMax, Configuration, then SndNke.
 */
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Enums;
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures.Commands;
using AT.Communication.Procedures.Bases;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures
{
    public class ReadProcedure : ProcedureBase
    {
        public ReadProcedure(
            FramesToRead framesToRead,
            DateTime? timeToSet,
            CommunicationHandlerBase communicationHandler,
            Device terminalDevice,
            int maxNumberOfDeviceConnectionAttempts,
            TimeSpan timeout)
            : base(communicationHandler, terminalDevice, maxNumberOfDeviceConnectionAttempts, timeout)
        {
            // Example: Statistical | Configuration yields SendFrame(Statistical),
            // SendFrame(ConfigRead), SndNke, three commands against five in ExtendedReadProcedure.
            if (framesToRead.HasFlag(FramesToRead.Basic))
            {
                // true routes every read code here through GetSndUd2Frame instead of
                // GetSndUd1Frame.
                AppendCommand(new SendFrameCommand(OperationCodes.Basic, true, terminalDevice, false, timeToSet: timeToSet));
            }
            if (framesToRead.HasFlag(FramesToRead.Statistical))
            {
                AppendCommand(new SendFrameCommand(OperationCodes.Statistical, true, terminalDevice, false, timeToSet: timeToSet));
            }
            if (framesToRead.HasFlag(FramesToRead.History))
            {
                AppendCommand(new SendFrameCommand(OperationCodes.History, true, terminalDevice, false, timeToSet: timeToSet));
            }
            if (framesToRead.HasFlag(FramesToRead.HistoryMax))
            {
                AppendCommand(new SendFrameCommand(OperationCodes.HistoryMax, true, terminalDevice, false, timeToSet: timeToSet));
            }
            if (framesToRead.HasFlag(FramesToRead.Configuration))
            {
                AppendCommand(new SendFrameCommand(OperationCodes.ConfigRead, true, terminalDevice, false, timeToSet: timeToSet));
            }

            // Added regardless of flags, so an empty framesToRead leaves only this command.
            AppendCommand(new SndNkeCommand(terminalDevice, false));
        }
    }
}
