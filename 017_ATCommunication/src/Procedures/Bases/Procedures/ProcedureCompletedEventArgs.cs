/*
 * Final result of a procedure. A non-null Error makes Status read Error whatever status was
 * stored, and ToString then includes its message. ProcedureBase.OnCompleted fills in the
 * retransmission and timeout totals just before raising Completed, so they are zero on a newly
 * built instance.
 */
using System;

namespace AT.Communication.Procedures.Bases.Procedures
{
    public class ProcedureCompletedEventArgs : EventArgs
    {
        private ProcedureStatus _status;

        public int TotalNumberOfRetransmissions { get; internal set; }
        public int TotalNumberOfTimeouts { get; internal set; }
        public Exception Error { get; internal set; }

        public ProcedureStatus Status
        {
            get
            {
                if (Error != null)
                    return ProcedureStatus.Error;

                return _status;
            }

            internal set { _status = value; }
        }

        public ProcedureCompletedEventArgs(ProcedureStatus status, Exception error)
        {
            _status = status;
            Error = error;
        }

        public override string ToString()
        {
            if (Status == ProcedureStatus.Error)
                return string.Format("{0}, error message: {1}", Status, Error.Message);

            return Status.ToString();
        }
    }
}
