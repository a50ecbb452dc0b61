/*
 * Base for one step of a procedure. Run starts the step through OnRun and turns any exception it
 * throws into an Error completion. The result arrives later through ResponseReceived, and the
 * subclass ends the step with OnCompleted, which raises Completed.
 */
using System;
using AT.Communication.Protocols.Frames;

namespace AT.Communication.Procedures.Bases.Commands
{
    internal abstract class CommandBase : IDisposable
    {
        internal event CommandCompletedEventHandler Completed;

        #region Public methods

        internal abstract void ResponseReceived(FrameBase frameBase);

        public virtual void Dispose()
        {
            Completed = null;
        }

        #endregion

        #region Protected methods

        protected internal void OnCompleted(CommandStatus status, Exception error)
        {
            // The handler list is copied before Dispose clears Completed. The current subscribers
            // are still notified, and a later OnCompleted finds none unless they subscribe again,
            // as ProcedureBase.RunCommand does on each run.
            var handler = Completed;
            Dispose();

            if (handler != null)
                handler(this, new CommandCompletedEventArgs(status, error));
        }

        #endregion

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

        internal abstract void OnRun(CommunicationHandlerBase communicationHandler,TimeSpan timeout);
    }
}
