/*
 * Builds a procedure that sends a clear-alarms frame, optionally carrying a time to set, and then
 * a SndNkeCommand. Both are appended in the constructor in that order.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Enums;
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures.Commands;
using AT.Communication.Procedures.Bases;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures
{
    public class ClearAlarmsProcedure : ProcedureBase
    {
        public ClearAlarmsProcedure(CommunicationHandlerBase communicationHandler, DateTime? timeToSet, Device terminalDevice, int maxNumberOfDeviceConnectionAttempts, TimeSpan timeout)
            : base(communicationHandler, terminalDevice, maxNumberOfDeviceConnectionAttempts, timeout)
        {
            // ClearAlarms is not a read operation, so SendFrameCommand builds it with
            // GetSndUd1Frame. timeToSet may be null and is passed through unchanged.
            AppendCommand(new SendFrameCommand(OperationCodes.ClearAlarms, false, terminalDevice, false, timeToSet));
            AppendCommand(new SndNkeCommand(terminalDevice));
        }
    }
}
