/*
 * Result of one request and response exchange as raised by
 * CommunicationHandlerBase.TransactionCompleted: the request frame, the response frame and a
 * status. Status reads Error whenever Error is set, e.g. Status = Timeout plus an exception
 * reports Error, which makes ProcedureBase end the procedure instead of rerunning the command.
 */
using System;
using AT.Communication.Protocols.Frames;

namespace AT.Communication.Procedures.Bases
{
    public class TransactionCompletedEventArgs : EventArgs
    {
        TransactionStatus _status;

        public TransactionStatus Status
        {
            get
            {
                if (Error == null)
                {
                    return this._status;
                }
                else
                {
                    return TransactionStatus.Error;
                }
            }

            set
            {
                this._status = value;
            }
        }

        public System.Exception Error { get; set; }

        public FrameBase Request { get; set; }

        public FrameBase Response { get; set; }

        public override string ToString()
        {
            return this.Status == TransactionStatus.Error ? string.Format("{0}, error message: {1}", this.Status, this.Error.Message) : this.Status.ToString();
        }
    }
}
