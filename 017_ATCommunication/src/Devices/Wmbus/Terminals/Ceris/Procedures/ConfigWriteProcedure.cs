/*
 * Builds a two-command procedure: write the device's configuration frame, then close with an
 * SndNkeCommand.
 */
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Enums;
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures.Commands;
using AT.Communication.Procedures.Bases;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures
{
    public class ConfigWriteProcedure : ProcedureBase
    {
        public ConfigWriteProcedure(CommunicationHandlerBase communicationHandler, Device terminalDevice, int maxNumberOfDeviceConnectionAttempts, TimeSpan timeout)
            : base(communicationHandler, terminalDevice, maxNumberOfDeviceConnectionAttempts, timeout)
        {
            // alwaysCreateNewFrame is true here; SleepProcedure is the only other procedure that
            // passes true.
            AppendCommand(new ConfigWriteCommand(terminalDevice, true));
            AppendCommand(new SndNkeCommand(terminalDevice, false));
        }
    }
}
