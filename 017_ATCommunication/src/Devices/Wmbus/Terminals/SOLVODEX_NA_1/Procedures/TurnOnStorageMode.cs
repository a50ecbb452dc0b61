/*
 * Writes register number 97, cast to Autoreset, twice: first with StorageMode set to code1, then
 * with code2, with at least ten seconds between the two steps. If the register has no value yet,
 * it is read first, together with register 21 when that register also lacks a value. The values
 * are encoded inside CustomCommands, so they build on what the read returned.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures.Commands;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers;
using AT.Communication.Procedures.Bases;
using AT.Communication.Procedures.Bases.Commands;
using Apt.Utils.Threading;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures
{
    public class TurnOnStorageMode : ProcedureOmsBase
    {
        private readonly byte _code1;

        private readonly byte _code2;

        /// <summary>
        /// Set to ten seconds after the first value is encoded; the second step sleeps until this
        /// moment.
        /// </summary>
        private DateTime _dateTime;

        /// <summary>
        /// Uses 56 and 165 as code1 and code2.
        /// </summary>
        public TurnOnStorageMode(CommunicationHandlerBase communicationHandler,
            Device terminalDevice, TimeSpan timeout, TimeSpan timeoutFac, bool isInFacMode)
            : this(communicationHandler, terminalDevice, timeout, timeoutFac, isInFacMode, 56, 165)
        {
        }

        /// <summary>
        /// Uses the handler's own Timeout for both timeouts and turns fac mode off.
        /// </summary>
        public TurnOnStorageMode(CommunicationHandlerBase communicationHandler,
            Device terminalDevice) : this(communicationHandler, terminalDevice, communicationHandler.Timeout, communicationHandler.Timeout, false, 56, 165)
        {
        }

        public TurnOnStorageMode(CommunicationHandlerBase communicationHandler,
            Device terminalDevice, TimeSpan timeout, TimeSpan timeoutFac, bool isInFacMode,
            byte code1, byte code2) : base(communicationHandler, terminalDevice, timeout, timeoutFac, isInFacMode)
        {
            _code1 = code1;
            _code2 = code2;
            CreateCommands();
        }

        private void CreateCommands()
        {
            var autoreset = (Autoreset) TerminalDevice.Registers.GetOrCreateRegister(97);

            if (autoreset.ValueObject == null)
            {
                var showCableDisabled = TerminalDevice.Registers.GetOrCreateRegister(21).ValueObject != null;
                AppendCommand(new SndUd2WriteCommand(TerminalDevice, null, showCableDisabled ? new byte[] { 97 } : new byte[] { 21, 97 }));
            }

            AppendCommand(new CustomCommand((c, t) =>
            {
                autoreset.Value.StorageMode = _code1;
                autoreset.Encode(autoreset.Value);

                // Byte 4 of the encoded data must not be 0; otherwise the step throws
                // InvalidOperationException before its write is sent.
                if (autoreset.Data[4] == 0)
                {
                    throw new InvalidOperationException("invalid autoreset value");
                }

                _dateTime = DateTime.UtcNow.AddSeconds(10);

                c.OnCompleted(CommandStatus.CompletedSuccessfully);
            }));

            AppendCommand(new SndUd2WriteCommand(TerminalDevice, new byte[] { 97 }, null));

            AppendCommand(new CustomCommand((c, t) =>
            {
                autoreset.Value.StorageMode = _code2;
                autoreset.Encode(autoreset.Value);

                if (autoreset.Data[4] == 0)
                {
                    throw new InvalidOperationException("invalid autoreset value");
                }

                // Sleeps for whatever remains of the ten seconds. For example, if the first write
                // took 3 s, the sleep is about 7000 ms, and there is no sleep if more than 10 s
                // have passed.
                var sleep = (int)(_dateTime - DateTime.UtcNow).TotalMilliseconds;
                if (sleep > 0)
                {
                    Thread.Sleep(sleep);
                }

                c.OnCompleted(CommandStatus.CompletedSuccessfully);

            }));

            AppendCommand(new SndUd2WriteCommand(TerminalDevice, new byte[] { 97 }, null));
        }
    }
}
