/*
 * Serves as the shared base for this terminal's procedures. It passes a fixed 1 and both timeouts
 * to ProcedureFacTimeoutBase, and exposes the terminal as the concrete Device type. It also
 * intercepts command completions. When a command fails with an AtException whose code is
 * AnyApplicationError, every still-queued command is completed as aborted. A single command that
 * reads the application error is then queued and started. Any other completion goes to the base
 * handling unchanged.
 */
#region using

using System;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures.Commands;
using AT.Communication.Exceptions;
using AT.Communication.Procedures.Bases;
using AT.Communication.Procedures.Bases.Commands;
using AT.Communication.Procedures.Bases.Procedures;
using AT.Models.Reads;

#endregion

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures
{
    public abstract class ProcedureOmsBase : ProcedureFacTimeoutBase
    {
        public new Device TerminalDevice
        {
            // The constructor accepts any TerminalDeviceBase, so callers must pass a Device;
            // otherwise this cast throws on access.
            get { return (Device) base.TerminalDevice; }
        }

        protected ProcedureOmsBase(CommunicationHandlerBase communicationHandler, TerminalDeviceBase terminalDevice, TimeSpan timeout, TimeSpan timeoutFac, bool isInFacMode)
            : base(communicationHandler, terminalDevice, 1, timeout, timeoutFac, isInFacMode)
        {
        }

        #region Private and Protected Methods

        internal override void OnCommandCompleted(CommandBase command, CommandCompletedEventArgs args)
        {
            if (args.Status == CommandStatus.Error && args.Error is AtException && ((AtException)args.Error).ErrorCode == AtErrorCodes.AnyApplicationError)
            {
                // The queue is drained first, so the application-error read is the only command
                // left to run after the failure.
                while (HasAnyCommand())
                {
                    GetNextCommand().OnCompleted(CommandStatus.Aborted, null);
                }
                
                AppendCommand(new ReqUd2ReadApplicationErrorCommand(TerminalDevice));
                RunNextCommand();
            }
            else
            {
                base.OnCommandCompleted(command, args);
            }
        }

        #endregion
    }
}
