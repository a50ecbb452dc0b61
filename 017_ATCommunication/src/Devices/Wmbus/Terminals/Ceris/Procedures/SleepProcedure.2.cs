/*
 * Builds a procedure that sends one sleep frame through SleepCommand and then a SndNkeCommand. The
 * cycle count, end-of-day flag and optional time are handed to the command unchanged.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures.Commands;
using AT.Communication.Procedures.Bases;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures
{
    public class SleepProcedure : ProcedureBase
    {
        public SleepProcedure(CommunicationHandlerBase communicationHandler, byte numberOfCycles, bool sleepTillEndOfDay, DateTime? timeToSet, Device terminalDevice, int maxNumberOfDeviceConnectionAttempts, TimeSpan timeout)
            : base(communicationHandler, terminalDevice, maxNumberOfDeviceConnectionAttempts, timeout)
        {
            // Passes true as alwaysCreateNewFrame, in contrast to the false used for
            // SendFrameCommand in the read procedures.
            AppendCommand(new SleepCommand(numberOfCycles, sleepTillEndOfDay, terminalDevice, true, timeToSet));
            AppendCommand(new SndNkeCommand(terminalDevice));
        }
    }
}
