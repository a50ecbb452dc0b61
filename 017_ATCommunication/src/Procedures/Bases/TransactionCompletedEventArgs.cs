/*
 * Outcome of one handler transaction: request, response, status and error. The setters are public
 * so handlers can build instances with object initializers. Whenever Error is set, Status reads
 * Error whatever status was assigned.
 */
using System;
using AT.Communication.Protocols.Frames;

namespace AT.Communication.Procedures.Bases
{
    public class TransactionCompletedEventArgs : EventArgs
    {
        private TransactionStatus _status;

        public Exception Error { get; set; }
        public FrameBase Request { get;  set; }
        public FrameBase Response { get; set; }

        public TransactionStatus Status
        {
            get
            {
                if (Error != null)
                    return TransactionStatus.Error;

                return _status;
            }
            set { _status = value; }

        }

        public override string ToString()
        {
            if (Status == TransactionStatus.Error)
                return string.Format("{0}, error message: {1}", Status, Error.Message);

            return Status.ToString();
        }
    }
}
