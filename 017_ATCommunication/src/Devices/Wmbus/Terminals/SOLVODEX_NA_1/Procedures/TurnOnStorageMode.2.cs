/*
 * Switches the terminal to storage mode by writing autoreset register 97 twice, first with
 * StorageMode set to code1 and then with code2. Register 97 is read first if it has no value, so
 * the custom commands can change its decoded Value before each write. Each encoded result is
 * checked, and a zero at data byte 4 throws. The second write is held until at least ten seconds
 * after code1 was encoded.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures.Commands;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers;
using AT.Communication.Procedures.Bases;
using AT.Communication.Procedures.Bases.Commands;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures
{
    public class TurnOnStorageMode : ProcedureOmsBase
    {
        private readonly byte _code1;
        private readonly byte _code2;
        /// <summary>
        /// Deadline set when code1 is encoded; the second write waits for it.
        /// </summary>
        private DateTime _dateTime;

        #region TurnOnStorageMode

        /// <summary>
        /// Uses the default codes 56 and 165.
        /// </summary>
        public TurnOnStorageMode(CommunicationHandlerBase communicationHandler, Device terminalDevice,
            TimeSpan timeout, TimeSpan timeoutFac, bool isInFacMode)
            : this(communicationHandler, terminalDevice, timeout, timeoutFac, isInFacMode, 56,
                165)
        {
        }

        /// <summary>
        /// Uses the handler's Timeout for both timeouts, with fac mode off and the default codes.
        /// </summary>
        public TurnOnStorageMode(CommunicationHandlerBase communicationHandler, Device terminalDevice)
            : this(communicationHandler, terminalDevice, communicationHandler.Timeout, communicationHandler.Timeout,
                false,
                56, 165)
        {
        }

        public TurnOnStorageMode(CommunicationHandlerBase communicationHandler, Device terminalDevice,
            TimeSpan timeout, TimeSpan timeoutFac, bool isInFacMode, byte code1, byte code2) : base(communicationHandler,
                terminalDevice, timeout, timeoutFac, isInFacMode)
        {
            _code1 = code1;
            _code2 = code2;
            CreateCommands();
        }

        #endregion

        #region CreateCommands

        private void CreateCommands()
        {
            // Captured at construction and changed later by the custom commands when they run.
            var autoreset = (Autoreset)TerminalDevice.Registers.GetOrCreateRegister(97);
            if (autoreset.ValueObject == null)
            {
                // Register 21 is read along with 97 when it has no value yet.
                var key = TerminalDevice.Registers.GetOrCreateRegister(21).ValueObject != null;
                AppendCommand(new SndUd2WriteCommand(TerminalDevice, null,
                    key ? new byte[] { 97 } : new byte[] { 21, 97 }));
            }

            AppendCommand(new CustomCommand((c, t) =>
            {
                autoreset.Value.StorageMode = _code1;
                autoreset.Encode(autoreset.Value);

                // Rejects an encoding whose byte at index 4 is zero before anything is written.
                if (autoreset.Data[4] == 0)
                {
                    throw new InvalidOperationException("invalid autoreset value");
                }

                _dateTime = DateTime.UtcNow.AddSeconds(10);
                c.OnCompleted(CommandStatus.CompletedSuccessfully, null);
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

                // Remaining time to the deadline in milliseconds; if the deadline has already
                // passed, there is no wait.
                var x = (int) (_dateTime - DateTime.UtcNow).TotalMilliseconds;
                if (x > 0)
                {
                    Apt.Utils.Threading.Thread.Sleep(x);
                }

                c.OnCompleted(CommandStatus.CompletedSuccessfully, null);
            }));

            AppendCommand(new SndUd2WriteCommand(TerminalDevice, new byte[] { 97 }, null));
        }

        #endregion
    }
}
