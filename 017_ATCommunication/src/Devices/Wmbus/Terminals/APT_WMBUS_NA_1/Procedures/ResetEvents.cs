/*
 * Procedure that queues one ResetEvents command for the given ResetEventEntry list; the attempt
 * limit and timeout are passed to ProcedureBase.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals.APT_WMBUS_NA_1.Commands;
using AT.Communication.Procedures.Bases;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_WMBUS_NA_1.Procedures
{
    public class ResetEvents : ProcedureBase
    {
        public ResetEvents(CommunicationHandlerBase communicationHandler, Device terminalDevice, int maxNumberOfDeviceConnectionAttempts, TimeSpan timeout, IList<ResetEventEntry> eventSettings)
            : base(communicationHandler, terminalDevice, maxNumberOfDeviceConnectionAttempts, timeout)
        {
            // A null eventSettings is allowed here; the command replaces it with an empty list.
            AppendCommand(new Commands.ResetEvents(terminalDevice, eventSettings));
        }
    }
}
