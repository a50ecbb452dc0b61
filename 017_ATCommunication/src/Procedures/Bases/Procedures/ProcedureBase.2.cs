/*
 * Runs a queue of commands against one terminal device as a single procedure. Run may be called
 * once; it starts the first queued command, and each command's Completed event either starts the
 * next one or ends the procedure by raising Completed with a status and the retransmission and
 * timeout totals. Results from the communication handler go to the current command: a successful
 * response reaches its ResponseReceived, a timeout reruns the same command until the per-command
 * attempt limit is used up, and any other status ends the procedure. The attempt counter is reset
 * each time a new command is taken from the queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus;
using AT.Communication.Procedures.Bases.Commands;
using AT.Communication.Protocols.Frames;

namespace AT.Communication.Procedures.Bases.Procedures
{
    public abstract class ProcedureBase : IDisposable
    {
        /// <summary>
        /// Upper bound on runs of one command, including its first run; the constructor requires it
        /// to be at least 1.
        /// </summary>
        readonly int _maxNumberOfDeviceConnectionAttempts;

        /// <summary>
        /// Counts RunCommand calls for the current command, reruns included; RunNextCommand resets
        /// it to 0.
        /// </summary>
        int _currentNumberOfDeviceConnectionAttempts;

        /// <summary>
        /// Counts runs of SendFrameCommandBase commands that had IsRetransmission set.
        /// </summary>
        int _totalNumberOfRetransmissions;

        /// <summary>
        /// Counts Timeout completions of commands flagged as retransmissions.
        /// </summary>
        int _totalNumberOfTimeouts;

        /// <summary>
        /// Set by the first Run so a procedure cannot be started twice.
        /// </summary>
        bool _executed;

        protected abstract TimeSpan Timeout { get; }

        public TerminalDeviceBase TerminalDevice { get; private set; }

        /// <summary>
        /// The command that receives responses from successful transactions and is rerun on
        /// timeout.
        /// </summary>
        internal CommandBase CurrentCommand { get; private set; }

        protected CommunicationHandlerBase CommunicationHandler { get; private set; }

        /// <summary>
        /// FIFO queue: AppendCommand adds at the end, PrependCommand at the front, and
        /// GetNextCommand takes from the front.
        /// </summary>
        List<CommandBase> Commands { get; set; }

        protected ProcedureBase(CommunicationHandlerBase communicationHandler, TerminalDeviceBase terminalDevice, int maxNumberOfDeviceConnectionAttempts)
        {
            if (communicationHandler == null) throw new ArgumentNullException(nameof(communicationHandler));
            if (terminalDevice == null) throw new ArgumentNullException(nameof(terminalDevice));
            if (maxNumberOfDeviceConnectionAttempts <= 0) throw new ArgumentOutOfRangeException(nameof(maxNumberOfDeviceConnectionAttempts), "numberOfDeviceConnectionAttempts must be greater than 0");

            _maxNumberOfDeviceConnectionAttempts = maxNumberOfDeviceConnectionAttempts;

            Commands = new List<CommandBase>();
            CommunicationHandler = communicationHandler;
            TerminalDevice = terminalDevice;
            // This subscription is removed in OnCompleted or Dispose, whichever comes first.
            CommunicationHandler.TransactionCompleted += CommunicationHandler_TransactionCompleted;
        }

        internal CommandBase GetNextCommand()
        {
            // Returns null on an empty queue instead of throwing.
            if (Commands.Count == 0) return null;

            CommandBase result = Commands[0];
            Commands.RemoveAt(0);
            return result;
        }

        internal void AppendCommand(CommandBase command)
        {
            if (command == null) throw new ArgumentNullException(nameof(command));
            Commands.Add(command);
        }

        internal void PrependCommand(CommandBase command)
        {
            if (command == null) throw new ArgumentNullException(nameof(command));
            // A prepended command runs before everything already queued, e.g. to insert a step
            // between the current command and the rest.
            Commands.Insert(0, command);
        }

        protected bool HasAnyCommand()
        {
            return Commands.Count > 0;
        }

        internal bool HasAnyCommand(Func<CommandBase, bool> predicate)
        {
            if (predicate == null) throw new ArgumentNullException(nameof(predicate));

            return Commands.Any(predicate);
        }

        void CommunicationHandler_TransactionCompleted(CommunicationHandlerBase communicationHandler, TransactionCompletedEventArgs args)
        {
            OnTransactionCompleted(args);
        }

        /// <summary>
        /// Example with a limit of 3: the first run sets attempts to 1; a timeout gives 1 &lt; 3
        /// and a rerun (2), another gives 2 &lt; 3 and a rerun (3), and a third timeout fails 3
        /// &lt; 3 and ends the procedure with Timeout. A timeout that carries an exception reads as
        /// Error and ends the procedure at once.
        /// </summary>
        protected virtual void OnTransactionCompleted(TransactionCompletedEventArgs args)
        {
            if (args.Status == TransactionStatus.Timeout)
            {
                if (this._currentNumberOfDeviceConnectionAttempts < this._maxNumberOfDeviceConnectionAttempts)
                {
                    OnRetransmission(CurrentCommand);
                }
                else
                {
                    RaiseCompleted(ToProcedureStatus(args.Status), args.Error);
                }
            }
            else if (args.Status == TransactionStatus.CompletedSuccessfully)
            {
                // The command decides from the response whether it has finished; the procedure
                // only moves on when the command raises Completed.
                CurrentCommand.ResponseReceived(args.Response);
            }
            else
            {
                RaiseCompleted(ToProcedureStatus(args.Status), args.Error);
            }
        }

        internal virtual void OnRetransmission(CommandBase command)
        {
            if (command == null) throw new ArgumentNullException(nameof(command));

            // RunCommand increments the attempt counter, which is what makes the limit in
            // OnTransactionCompleted take effect.
            RunCommand(command);
        }

        protected ProcedureStatus ToProcedureStatus(TransactionStatus status)
        {
            switch (status)
            {
                case TransactionStatus.CompletedSuccessfully:
                    return ProcedureStatus.CompletedSuccessfully;
                case TransactionStatus.Timeout:
                    return ProcedureStatus.Timeout;
                case TransactionStatus.Aborted:
                    return ProcedureStatus.Aborted;
                case TransactionStatus.Error:
                    return ProcedureStatus.Error;
                default:
                    // Any status without a mapping throws instead of being passed on as some other
                    // status.
                    throw new ArgumentOutOfRangeException(nameof(status));
            }
        }

        internal ProcedureStatus ToProcedureStatus(CommandStatus status)
        {
            switch (status)
            {
                case CommandStatus.CompletedSuccessfully:
                    return ProcedureStatus.CompletedSuccessfully;
                case CommandStatus.Timeout:
                    return ProcedureStatus.Timeout;
                case CommandStatus.Aborted:
                    return ProcedureStatus.Aborted;
                case CommandStatus.Error:
                    return ProcedureStatus.Error;
                default:
                    throw new ArgumentOutOfRangeException(nameof(status));
            }
        }

        public virtual void Dispose()
        {
            // The handler is unsubscribed here as well, because a procedure disposed before it
            // finishes never reaches OnCompleted.
            this.Completed = null;
            TerminalDevice = null;

            if (CommunicationHandler != null)
            {
                CommunicationHandler.TransactionCompleted -= CommunicationHandler_TransactionCompleted;
                CommunicationHandler = null;
            }
            Commands = null;
            CurrentCommand = null;
        }

        public void Cancel()
        {
            OnCancel();
        }

        /// <summary>
        /// Disposing each command clears its Completed event, so a cancelled command can no longer
        /// advance or end the procedure; no Completed event is raised here.
        /// </summary>
        protected virtual void OnCancel()
        {
            if (CurrentCommand != null)
            {
                CurrentCommand.Dispose();
                CurrentCommand = null;
            }

            foreach (CommandBase command in Commands)
            {
                command.Dispose();
            }
            Commands.Clear();

            CommunicationHandler.Cancel();
        }

        protected virtual void OnRun()
        {
            RunNextCommand();
        }

        internal virtual void RunCommand(CommandBase command)
        {
            if (command == null) throw new ArgumentNullException(nameof(command));

            CurrentCommand = command;
            this._currentNumberOfDeviceConnectionAttempts ++;

            if (command is SendFrameCommandBase && ((SendFrameCommandBase)command).IsRetransmission)
            {
                _totalNumberOfRetransmissions++;
            }
            // Removing before adding keeps a single subscription when the same command is rerun
            // after a timeout; otherwise each rerun would add another call to
            // _currentCommand_Completed.
            CurrentCommand.Completed -= _currentCommand_Completed;
            CurrentCommand.Completed += _currentCommand_Completed;

            // Run converts an exception from the command's OnRun into an Error completion, which
            // arrives in _currentCommand_Completed.
            CurrentCommand.Run(CommunicationHandler, Timeout);
        }

        void _currentCommand_Completed(CommandBase command, CommandCompletedEventArgs args)
        {
            // Only timeouts of reruns flagged as retransmissions are counted, not timeouts of
            // first runs.
            if (args.Status == CommandStatus.Timeout && command is SendFrameCommandBase && ((SendFrameCommandBase)command).IsRetransmission)
            {
                _totalNumberOfTimeouts ++;
            }
            OnCommandCompleted(command, args);
        }

        internal virtual void OnCommandCompleted(CommandBase command, CommandCompletedEventArgs args)
        {
            // Success moves on to the next queued command; any other status ends the whole
            // procedure with the mapped status and the command's exception.
            if (args.Status == CommandStatus.CompletedSuccessfully)
            {
                if (!Commands.Any())
                {
                    RaiseCompleted(ProcedureStatus.CompletedSuccessfully, null);
                }
                else
                {
                    RunNextCommand();
                }
            }
            else
            {
                ProcedureStatus status = ToProcedureStatus(args.Status);
                RaiseCompleted(status, args.Error);
            }
        }

        protected void RunNextCommand()
        {
            // An empty queue means success, so a procedure started with no commands completes at
            // once.
            if (!Commands.Any())
            {
                RaiseCompleted(ProcedureStatus.CompletedSuccessfully, null);
            }
            else
            {
                // Each new command starts with a fresh attempt count.
                _currentNumberOfDeviceConnectionAttempts = 0;
                RunCommand(GetNextCommand());
            }
        }

        public event ProcedureCompletedEventHandler Completed;

        protected virtual void OnCompleted(ProcedureCompletedEventArgs args)
        {
            // The totals are written into the arguments just before raising, so callers always see
            // the final counts.
            args.TotalNumberOfRetransmissions = _totalNumberOfRetransmissions;
            args.TotalNumberOfTimeouts = _totalNumberOfTimeouts;

            var handler = Completed;
            // After completion, later transactions from the handler no longer reach this
            // procedure, and with Completed cleared a second RaiseCompleted reaches no subscriber
            // unless one has been added again.
            CommunicationHandler.TransactionCompleted -= CommunicationHandler_TransactionCompleted;
            Completed = null;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        protected internal void RaiseCompleted(ProcedureStatus status, System.Exception error)
        {
            OnCompleted(new ProcedureCompletedEventArgs(status, error));
        }

        public void Run()
        {
            // A second call throws, even after the procedure has completed.
            if (_executed) throw new Exception("Can't run procedure");

            _executed = true;

            OnRun();
        }

        protected void RunRequest(FrameBase frame)
        {
            if (frame == null) throw new ArgumentNullException(nameof(frame));

            // Sends a frame outside the command queue with the procedure's timeout; its result
            // still arrives through OnTransactionCompleted and goes to CurrentCommand.
            CommunicationHandler.RunRequest(TerminalDevice, frame, Timeout);
        }
    }

    public class ProcedureCompletedEventArgs : EventArgs
    {
        ProcedureStatus _status;

        public int TotalNumberOfRetransmissions { get; internal set; }

        public int TotalNumberOfTimeouts { get; internal set; }

        public System.Exception Error { get; internal set; }

        public ProcedureStatus Status
        {
            get
            {
                // An attached exception overrides the stored status, so Status reads Error
                // whenever Error is set.
                if (Error == null)
                {
                    return this._status;
                }
                else
                {
                    return ProcedureStatus.Error;
                }
            }

            internal set
            {
                this._status = value;
            }
        }

        public ProcedureCompletedEventArgs(ProcedureStatus status, System.Exception error)
        {
            this._status = status;
            Error = error;
        }

        public override string ToString()
        {
            return this.Status == ProcedureStatus.Error ? string.Format("{0}, error message: {1}", this.Status, this.Error.Message) : this.Status.ToString();
        }
    }
}
