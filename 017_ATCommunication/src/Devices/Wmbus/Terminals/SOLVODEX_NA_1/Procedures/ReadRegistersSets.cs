/*
 * Queues one SndUd2AppResetCommand for each byte in numbersOfRegistersToRead, in the order given.
 * A null sequence throws ArgumentNullException before anything is queued. An empty sequence leaves
 * the procedure with no commands, and a repeated number queues a repeated command.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures.Commands;
using AT.Communication.Procedures.Bases;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures
{
    public class ReadRegistersSets : ProcedureOmsBase
    {
        public ReadRegistersSets(CommunicationHandlerBase communicationHandler, Device terminalDevice, TimeSpan timeout, TimeSpan timeoutFac, bool isInFacMode, IEnumerable<byte> numbersOfRegistersSetsToRead) : base(communicationHandler, terminalDevice, timeout, timeoutFac, isInFacMode)
        {
            if (numbersOfRegistersSetsToRead == null)
            {
                throw new ArgumentNullException(nameof(numbersOfRegistersSetsToRead));
            }

            foreach (var register in numbersOfRegistersSetsToRead)
            {
                AppendCommand(new SndUd2AppResetCommand(TerminalDevice, register));
            }
        }
    }
}
