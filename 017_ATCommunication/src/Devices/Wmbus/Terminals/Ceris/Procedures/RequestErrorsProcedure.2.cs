/*
 * Builds a procedure that requests the terminal's errors with RequestErrorsCommand and then
 * appends SndNkeCommand, in that order.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures.Commands;
using AT.Communication.Procedures.Bases;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures
{
    public class RequestErrorsProcedure : ProcedureBase
    {
        public RequestErrorsProcedure(CommunicationHandlerBase communicationHandler, Device terminalDevice, int maxNumberOfDeviceConnectionAttempts, TimeSpan timeout)
            : base(communicationHandler, terminalDevice, maxNumberOfDeviceConnectionAttempts, timeout)
        {
            // No operation code or time to set is passed; RequestErrorsCommand receives only the
            // device.
            AppendCommand(new RequestErrorsCommand(terminalDevice));
            AppendCommand(new SndNkeCommand(terminalDevice));
        }
    }
}
