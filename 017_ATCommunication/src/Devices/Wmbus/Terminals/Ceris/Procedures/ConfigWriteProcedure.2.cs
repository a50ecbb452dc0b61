/*
 * Builds a procedure that writes configuration with ConfigWriteCommand and then appends
 * SndNkeCommand, in that order.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures.Commands;
using AT.Communication.Procedures.Bases;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures
{
    public class ConfigWriteProcedure : ProcedureBase
    {
        public ConfigWriteProcedure(CommunicationHandlerBase communicationHandler, Device terminalDevice, int maxNumberOfDeviceConnectionAttempts, TimeSpan timeout)
            : base(communicationHandler, terminalDevice, maxNumberOfDeviceConnectionAttempts, timeout)
        {
            // Passes true as alwaysCreateNewFrame, like SleepCommand, whereas the SendFrameCommand
            // uses in these procedures pass false.
            AppendCommand(new ConfigWriteCommand(terminalDevice, true));
            AppendCommand(new SndNkeCommand(terminalDevice));
        }
    }
}
