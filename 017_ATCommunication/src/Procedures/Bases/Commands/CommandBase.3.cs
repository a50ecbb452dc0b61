/*
 * Defines the unit of work a procedure runs. Run calls the subclass's OnRun and turns any
 * exception thrown from it into an Error completion; subclasses report their own outcome later
 * through OnCompleted, often from ResponseReceived. OnCompleted disposes the command, which clears
 * Completed, so a later OnCompleted call reaches no subscriber unless one has been added again.
 */
using System;
using AT.Communication.Protocols.Frames;

namespace AT.Communication.Procedures.Bases.Commands
{
    internal abstract class CommandBase : IDisposable
    {
        internal event CommandCompletedEventHandler Completed;

        internal abstract void ResponseReceived(FrameBase frameBase);

        internal abstract void OnRun(CommunicationHandlerBase communicationHandler, TimeSpan timeout);

        public virtual void Dispose()
        {
            Completed = null;
        }

        protected internal void OnCompleted(CommandStatus status, Exception error)
        {
            // The handler is copied before Dispose because Dispose sets Completed to null; without
            // the copy the subscriber would never be notified.
            var handler = Completed;
            this.Dispose();

            handler?.Invoke(this, new CommandCompletedEventArgs(status, error));
        }

        internal void Run(CommunicationHandlerBase communicationHandler, TimeSpan timeout)
        {
            try
            {
                OnRun(communicationHandler, timeout);
            }
            catch (Exception ex)
            {
                OnCompleted(CommandStatus.Error, ex);
            }
        }
    }

    internal class CommandCompletedEventArgs : EventArgs
    {
        CommandStatus _status;

        public CommandStatus Status
        {
            get
            {
                // An attached exception overrides the stored status, e.g. (CompletedSuccessfully,
                // ex) reads back as Error.
                if (Error == null)
                {
                    return this._status;
                }
                else
                {
                    return CommandStatus.Error;
                }
            }

            internal set
            {
                this._status = value;
            }
        }

        public Exception Error { get; internal set; }

        public CommandCompletedEventArgs(CommandStatus status, Exception error)
        {
            this._status = status;
            Error = error;
        }

        public override string ToString()
        {
            return this.Status == CommandStatus.Error ? string.Format("{0}, error message: {1}", this.Status, this.Error.Message) : this.Status.ToString();
        }
    }
}
