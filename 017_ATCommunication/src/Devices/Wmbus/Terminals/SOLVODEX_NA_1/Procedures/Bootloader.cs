/*
 * Builds a procedure that queues one device command per supplied page. The option argument decides
 * whether each page is written and verified, or only verified. Commands are queued in the order
 * the pages sequence enumerates, and the inherited procedure base runs them. BootloaderPage pairs
 * a page number with the bytes for that page.
 */
#region using

using System;
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures.Commands;
using AT.Communication.Procedures.Bases;
using AT.Communication.Procedures.Bases.Commands;
using AT.Communication.Procedures.Bases.Procedures;

#endregion using

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures
{
    public class Bootloader : ProcedureOmsBase
    {
        #region Constructors

        public Bootloader(CommunicationHandlerBase communicationHandler,
            Device terminalDevice,
            TimeSpan timeout,
            TimeSpan timeoutFac,
            bool isInFacMode,
            BootloaderOption option,
            byte[] accessCode,
            IEnumerable<BootloaderPage> pages) :
            base(communicationHandler, terminalDevice, timeout, timeoutFac, isInFacMode)
        {
            if (accessCode == null) throw new ArgumentNullException("accessCode");
            // The access code must be exactly four bytes, and this is checked before any command
            // is queued; every page's command receives the same array.
            if (accessCode.Length != 4) throw new ArgumentException("value length must be equal to 4", "accessCode");
            if (pages == null) throw new ArgumentNullException("pages");

            foreach (var page in pages)
            {
                // The option is checked inside the loop, so an unknown option with an empty pages
                // sequence throws nothing and yields a procedure with no commands.
                switch (option)
                {
                    case BootloaderOption.WriteAndVerification:
                        AppendCommand(new BootloaderWriteAndVerificationCommand(TerminalDevice, accessCode, page));
                        break;
                    case BootloaderOption.Verification:
                        AppendCommand(new BootloaderVerificationCommand(TerminalDevice, accessCode, page));
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("option");
                }
            }
        }

        #endregion Constructors
    }

    public class BootloaderPage
    {
        #region Constructors

        public BootloaderPage(byte number, byte[] data)
        {
            // Only null is rejected, so an empty array is accepted. The array reference is kept as
            // given, so later changes by the caller show through Data.
            if (data == null) throw new ArgumentNullException("data");

            Data = data;
            Number = number;
        }

        #endregion Constructors

        #region Properties

        public byte Number { get; private set; }
        public byte[] Data { get; private set; }

        #endregion Properties
    }
}
