/*
 * Queues a clock write for the terminal with the given SystemClock. A null clock throws
 * ArgumentNullException before any command is queued.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures.Commands;
using AT.Communication.Procedures.Bases;
using AT.Communication.Protocols.Wmbus.Oms.Data;
using Apt.Utils.Threading;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures
{
    public class SetClock : ProcedureOmsBase
    {
        #region SetClock

        public SetClock(CommunicationHandlerBase communicationHandler, Device terminalDevice, TimeSpan timeout,
            TimeSpan timeoutFac, bool isInFacMode, SystemClock clock) :
                base(communicationHandler, terminalDevice, timeout, timeoutFac, isInFacMode)
        {
            if (clock == null)
            {
                throw new ArgumentNullException("clock");
            }
          
            // Outside fac mode, an application reset with argument 0 is sent before the set-clock
            // frame.
            if (!isInFacMode)
            {
                AppendCommand(new SndUd1AppResetCommand(TerminalDevice, 0));
            }

            AppendCommand(new SndUd1SetClockCommand(TerminalDevice, clock));
        }

        #endregion
    }
}
