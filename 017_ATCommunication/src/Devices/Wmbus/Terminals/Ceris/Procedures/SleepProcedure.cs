/*
 * Builds a two-command procedure: a SleepCommand with the cycle count, the end-of-day flag and an
 * optional time, then an SndNkeCommand.
 */
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Enums;
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures.Commands;
using AT.Communication.Procedures.Bases;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures
{
    public class SleepProcedure : ProcedureBase
    {
        public SleepProcedure(
            CommunicationHandlerBase communicationHandler,
            byte numberOfCycles,
            bool sleepTillEndOfDay,
            DateTime? timeToSet,
            Device terminalDevice,
            int maxNumberOfDeviceConnectionAttempts,
            TimeSpan timeout)
            : base(communicationHandler, terminalDevice, maxNumberOfDeviceConnectionAttempts, timeout)
        {
            // alwaysCreateNewFrame is true for the sleep frame, while SndNke keeps false;
            // timeToSet may be null except when set by SetTimeProcedure.
            AppendCommand(new SleepCommand(numberOfCycles, sleepTillEndOfDay, terminalDevice, true, timeToSet));
            AppendCommand(new SndNkeCommand(terminalDevice, false));
        }
    }
}
