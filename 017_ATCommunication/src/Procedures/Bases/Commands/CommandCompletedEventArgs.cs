/*
 * Result of a command: a status and an optional exception. Whenever Error is non-null, Status
 * reads Error whatever status was stored, so arguments built with CompletedSuccessfully and an
 * exception read as Error, and ToString then appends Error.Message.
 */
using System;

namespace AT.Communication.Procedures.Bases.Commands
{
    internal class CommandCompletedEventArgs : EventArgs
    {
        private CommandStatus _status;

        public Exception Error { get; internal set; }

        public CommandStatus Status
        {
            get
            {
                if (Error != null)
                    return CommandStatus.Error;

                return _status;
            }

            internal set { _status = value; }
        }

        public CommandCompletedEventArgs(CommandStatus status, Exception error)
        {
            _status = status;
            Error = error;
        }

        public override string ToString()
        {
            if (Status == CommandStatus.Error)
                return string.Format("{0}, error message: {1}", Status, Error.Message);

            return Status.ToString();
        }
    }
}
