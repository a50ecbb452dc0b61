/*
 * Queues one SndUd2AppResetCommand per requested registers-set number, in the order the sequence
 * enumerates. It adds nothing else to the shared procedure base, including its handling of
 * application errors.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures.Commands;
using AT.Communication.Procedures.Bases;
using AT.Communication.Procedures.Bases.Commands;
using AT.Communication.Procedures.Bases.Procedures;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures
{
    public class ReadRegistersSets : ProcedureOmsBase
    {
        #region Constructors

        public ReadRegistersSets(CommunicationHandlerBase communicationHandler,
            Device terminalDevice,
            TimeSpan timeout,
            TimeSpan timeoutFac,
            bool isInFacMode,
            IEnumerable<byte> numbersOfRegistersSetsToRead) : base(communicationHandler, terminalDevice, timeout, timeoutFac, isInFacMode)
        {
            if (numbersOfRegistersSetsToRead == null) throw new ArgumentNullException("numbersOfRegistersSetsToRead");

            // An empty sequence yields a procedure with no commands. Duplicate numbers queue
            // duplicate commands for the same set.
            foreach (var number in numbersOfRegistersSetsToRead)
            {
                AppendCommand(new SndUd2AppResetCommand(TerminalDevice, number));
            }
        }

        #endregion Constructors
    }
}
