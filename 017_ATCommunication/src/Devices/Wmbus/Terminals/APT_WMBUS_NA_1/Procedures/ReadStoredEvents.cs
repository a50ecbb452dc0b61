/*
 * Procedure that queues one ReadStoredEvents command, forwarding the ReadEventsFlags that select
 * which events to read; the attempt limit and timeout go to ProcedureBase.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.APT_WMBUS_NA_1.Commands;
using AT.Communication.Procedures.Bases;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_WMBUS_NA_1.Procedures
{
    public class ReadStoredEvents : ProcedureBase
    {
        public ReadStoredEvents(CommunicationHandlerBase communicationHandler, Device terminalDevice, int maxNumberOfDeviceConnectionAttempts, TimeSpan timeout, ReadEventsFlags events)
            : base(communicationHandler, terminalDevice, maxNumberOfDeviceConnectionAttempts, timeout)
        {
            // The flags are fixed here, so reading a different selection needs a new procedure.
            AppendCommand(new Commands.ReadStoredEvents(terminalDevice, events));
        }
    }
}
