/*
 * Builds a two-command procedure: request error data with RequestErrorsCommand, then close with an
 * SndNkeCommand.
 */
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Enums;
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures.Commands;
using AT.Communication.Procedures.Bases;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures
{
    public class RequestErrorsProcedure : ProcedureBase
    {
        public RequestErrorsProcedure(CommunicationHandlerBase communicationHandler, Device terminalDevice, int maxNumberOfDeviceConnectionAttempts, TimeSpan timeout)
            : base(communicationHandler, terminalDevice, maxNumberOfDeviceConnectionAttempts, timeout)
        {
            // alwaysCreateNewFrame is false for both steps.
            AppendCommand(new RequestErrorsCommand(terminalDevice, false));
            AppendCommand(new SndNkeCommand(terminalDevice, false));
        }
    }
}
