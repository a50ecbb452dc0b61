/*
 * Sets the terminal clock from the given SystemClock, and a null clock throws
 * ArgumentNullException. Outside fac mode an app reset with 0 is queued first and
 * SndUd1SetClockCommand follows, the same order SaveAndReadRegisters uses for a clock given as
 * register number 5.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures.Commands;
using AT.Communication.Procedures.Bases;
using AT.Communication.Procedures.Bases.Commands;
using AT.Communication.Protocols.Wmbus.Oms.Data;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures
{
    public class SetClock : ProcedureOmsBase
    {
        public SetClock(CommunicationHandlerBase communicationHandler, Device terminalDevice, TimeSpan timeout, TimeSpan timeoutFac, bool isInFacMode, SystemClock clock) : base(communicationHandler, terminalDevice, timeout, timeoutFac, isInFacMode)
        {
            if (clock == null)
            {
                throw new ArgumentNullException(nameof(clock));
            }

            if (!isInFacMode)
            {
                AppendCommand(new SndUd1AppResetCommand(TerminalDevice, 0));
            }

            AppendCommand(new SndUd1SetClockCommand(TerminalDevice, clock));
        }
    }
}
