/*
 * Runs a queue of commands one at a time against a communication handler and reports one overall
 * result. Run may be called once; it starts the first queued command. OnTransactionCompleted
 * routes the handler's TransactionCompleted to one of three outcomes: the current command receives
 * the response, the command is rerun after a timeout, or the procedure ends early. When a command
 * completes successfully the next one starts. When the queue is empty or a step fails, Completed
 * is raised with the final status and the retransmission and timeout counters, and the procedure
 * stops listening to the handler.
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
        /// Upper bound on runs of one command, counting the first run; the current attempt count is
        /// reset to 0 for each new command and incremented on every run, reruns included.
        /// </summary>
        private readonly int _maxNumberOfDeviceConnectionAttempts;
        private int _currentNumberOfDeviceConnectionAttempts;
        /// <summary>
        /// Procedure-wide counters copied into the completion arguments. Retransmissions count runs
        /// of SendFrameCommandBase commands flagged IsRetransmission; timeouts count Timeout
        /// completions of such commands.
        /// </summary>
        private int _totalNumberOfRetransmissions;
        private int _totalNumberOfTimeouts;
        /// <summary>
        /// Set by Run so a procedure can be executed only once.
        /// </summary>
        private bool _executed;

        public event ProcedureCompletedEventHandler Completed;

        protected abstract TimeSpan Timeout { get; }

        /// <summary>
        /// FIFO queue of pending commands; the command that is running has already been removed
        /// from it and is held in CurrentCommand.
        /// </summary>
        private List<CommandBase> Commands { get; set; }

        internal CommandBase CurrentCommand { get; private set; }
        protected CommunicationHandlerBase CommunicationHandler { get; private set; }
        public TerminalDeviceBase TerminalDevice { get; private set; }

        #region ctor

        protected ProcedureBase(CommunicationHandlerBase communicationHandler, TerminalDeviceBase terminalDevice,
            int maxNumberOfDeviceConnectionAttempts)
        {
            if (communicationHandler == null)
                throw new ArgumentNullException("communicationHandler");

            if (terminalDevice == null)
                throw new ArgumentNullException("terminalDevice");

            // At least one run of each command is required. With a value of 1, the first timeout
            // ends the procedure.
            if (maxNumberOfDeviceConnectionAttempts <= 0)
                throw new ArgumentOutOfRangeException("maxNumberOfDeviceConnectionAttempts",
                    "numberOfDeviceConnectionAttempts must be greater than 0");

            _maxNumberOfDeviceConnectionAttempts = maxNumberOfDeviceConnectionAttempts;

            Commands = new List<CommandBase>();

            CommunicationHandler = communicationHandler;
            TerminalDevice = terminalDevice;
            // Handler transactions reach this procedure from now until OnCompleted or Dispose
            // removes the subscription.
            CommunicationHandler.TransactionCompleted += CommunicationHandler_TransactionCompleted;
        }

        #endregion

        #region Command operation

        /// <summary>
        /// Removes and returns the head of the queue, or null when the queue is empty.
        /// </summary>
        internal CommandBase GetNextCommand()
        {
            if (Commands.Count == 0)
                return null;

            var command = Commands[0];
            Commands.RemoveAt(0);
            return command;
        }

        internal void AppendCommand(CommandBase command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            Commands.Add(command);
        }

        /// <summary>
        /// Puts a command at the front so it is the next one GetNextCommand returns.
        /// </summary>
        internal void PrependCommand(CommandBase command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            Commands.Insert(0, command);
        }

        protected bool HasAnyCommand()
        {
            return Commands.Count > 0;
        }

        internal bool HasAnyCommand(Func<CommandBase, bool> predicate)
        {
            if (predicate == null)
                throw new ArgumentNullException("predicate");
            return Commands.Any(predicate);
        }

        #endregion

        #region Communication

        private void CommunicationHandler_TransactionCompleted(CommunicationHandlerBase communicationHandler,
            TransactionCompletedEventArgs args)
        {
            OnTransactionCompleted(args);
        }

        #endregion

        #region Events

        protected virtual void OnTransactionCompleted(TransactionCompletedEventArgs args)
        {
            // A successful transaction hands the response to the current command, which decides
            // through its own OnCompleted whether the step is done. Aborted and Error end the
            // procedure at once with the mapped status.
            if (args.Status == TransactionStatus.Timeout)
            {
                // Example with a maximum of 3: the first run sets the attempt count to 1. Two
                // timeouts trigger reruns that raise it to 2 and 3. The third timeout finds 3 not
                // below 3 and completes the procedure with Timeout.
                if (_currentNumberOfDeviceConnectionAttempts < _maxNumberOfDeviceConnectionAttempts)
                    OnRetransmission(CurrentCommand);
                else
                    RaiseCompleted(ToProcedureStatus(args.Status), args.Error);
            }
            else if (args.Status == TransactionStatus.CompletedSuccessfully)
                CurrentCommand.ResponseReceived(args.Response);
            else
                RaiseCompleted(ToProcedureStatus(args.Status), args.Error);
        }

        #endregion

        #region Post response handling

        /// <summary>
        /// Reruns the same command through RunCommand, which counts it as another attempt; derived
        /// classes can override this to retry differently.
        /// </summary>
        internal virtual void OnRetransmission(CommandBase command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            RunCommand(command);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Maps each transaction status to the procedure status of the same name; any other value
        /// throws ArgumentOutOfRangeException.
        /// </summary>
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
                    throw new ArgumentOutOfRangeException("status");
            }
        }

        /// <summary>
        /// Same one-to-one mapping for command statuses, with the same exception for unknown
        /// values.
        /// </summary>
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
                    throw new ArgumentOutOfRangeException("status");
            }
        }

        #endregion

        #region Operations

        /// <summary>
        /// Clears subscribers and references and unsubscribes from the handler. Cancel, Run and
        /// RaiseCompleted rely on the queue and CommunicationHandler, so use them only before
        /// Dispose.
        /// </summary>
        public virtual void Dispose()
        {
            Completed = null;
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
        /// Disposing a command clears its Completed subscribers, so a command stopped here can no
        /// longer drive the procedure. The handler is then asked to cancel whatever it is doing.
        /// </summary>
        protected virtual void OnCancel()
        {
            if (CurrentCommand != null)
            {
                CurrentCommand.Dispose();
                CurrentCommand = null;
            }

            foreach (CommandBase commandBase in Commands)
            {
                commandBase.Dispose();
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
            if (command == null)
                throw new ArgumentNullException("command");

            // OnTransactionCompleted sends responses to CurrentCommand and a timeout reruns it, so
            // it must be set before the command runs.
            CurrentCommand = command;

            _currentNumberOfDeviceConnectionAttempts++;
            if (command is SendFrameCommandBase && ((SendFrameCommandBase) command).IsRetransmission)
                _totalNumberOfRetransmissions++;

            // Removing before adding keeps exactly one subscription when the same command is rerun
            // after a timeout, so its completion is handled once.
            CurrentCommand.Completed -= _currentCommand_Completed;
            CurrentCommand.Completed += _currentCommand_Completed;

            // Exceptions thrown while starting the command return as an Error completion through
            // Completed, not out of this call.
            CurrentCommand.Run(CommunicationHandler, Timeout);
        }

        private void _currentCommand_Completed(CommandBase command, CommandCompletedEventArgs args)
        {
            if (args.Status == CommandStatus.Timeout && command is SendFrameCommandBase &&
                ((SendFrameCommandBase) command).IsRetransmission)
                _totalNumberOfTimeouts++;

            OnCommandCompleted(command, args);
        }

        /// <summary>
        /// A non-successful status, including Error forced by a non-null exception, ends the
        /// procedure with the mapped status and that exception.
        /// </summary>
        internal virtual void OnCommandCompleted(CommandBase command, CommandCompletedEventArgs args)
        {
            if (args.Status == CommandStatus.CompletedSuccessfully)
            {
                if (Commands.Any())
                    RunNextCommand();
                else
                    RaiseCompleted(ProcedureStatus.CompletedSuccessfully, null);
            }
            else
            {
                ProcedureStatus procedureStatus = ToProcedureStatus(args.Status);
                RaiseCompleted(procedureStatus, args.Error);
            }
        }

        protected void RunNextCommand()
        {
            // An empty queue counts as success, so a procedure with no commands completes as soon
            // as it runs.
            if (!Commands.Any())
            {
                RaiseCompleted(ProcedureStatus.CompletedSuccessfully, null);
                return;
            }

            // The attempt count starts fresh for each new command, so the maximum applies per
            // command, not per procedure.
            _currentNumberOfDeviceConnectionAttempts = 0;
            RunCommand(GetNextCommand());
        }

        public void Run()
        {
            // _executed is set before OnRun, so even a run that throws cannot be repeated.
            if (_executed)
                throw new Exception("Can't run procedure");

            _executed = true;

            OnRun();
        }

        /// <summary>
        /// Sends a frame straight through the handler with the current Timeout, outside the command
        /// queue; its outcome still arrives through OnTransactionCompleted.
        /// </summary>
        protected void RunRequest(FrameBase frame)
        {
            if (frame == null)
                throw new ArgumentNullException("frame");

            CommunicationHandler.RunRequest(TerminalDevice, frame, Timeout);
        }

        #endregion

        #region Events

        protected virtual void OnCompleted(ProcedureCompletedEventArgs args)
        {
            // Counters are written here, so every completion path reports them however the
            // arguments were built.
            args.TotalNumberOfRetransmissions = _totalNumberOfRetransmissions;
            args.TotalNumberOfTimeouts = _totalNumberOfTimeouts;

            var handler = Completed;
            // Unsubscribing and clearing Completed before invoking the handler stops later
            // transactions from reaching this procedure. Any further RaiseCompleted call then
            // notifies no one.
            CommunicationHandler.TransactionCompleted -= CommunicationHandler_TransactionCompleted;
            Completed = null;

            if (handler != null)
                handler(this, args);
        }

        protected internal void RaiseCompleted(ProcedureStatus status, Exception error)
        {
            OnCompleted(new ProcedureCompletedEventArgs(status, error));
        }

        #endregion
    }
}
