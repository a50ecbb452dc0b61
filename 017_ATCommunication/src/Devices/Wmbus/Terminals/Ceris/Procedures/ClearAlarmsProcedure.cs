/*
 * Builds a two-command procedure that sends the ClearAlarms operation, with an optional time to
 * set, and then closes with an SndNkeCommand.
 */
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Enums;
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures.Commands;
using AT.Communication.Procedures.Bases;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures
{
    public class ClearAlarmsProcedure : ProcedureBase
    {
        public ClearAlarmsProcedure(
            CommunicationHandlerBase communicationHandler,
            DateTime? timeToSet,
            Device terminalDevice,
            int maxNumberOfDeviceConnectionAttempts,
            TimeSpan timeout)
            : base(communicationHandler, terminalDevice, maxNumberOfDeviceConnectionAttempts, timeout)
        {
            // ClearAlarms is one of the codes that respect useSndUd2, so passing false here
            // selects GetSndUd1Frame; timeToSet may be null.
            AppendCommand(new SendFrameCommand(OperationCodes.ClearAlarms, false, terminalDevice, false, timeToSet: timeToSet));
            AppendCommand(new SndNkeCommand(terminalDevice, false));
        }
    }
}
