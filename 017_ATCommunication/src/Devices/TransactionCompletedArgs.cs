/*
 * Holds the outcome of one transaction, with a success check and a readable summary that puts
 * success, cancellation, timeout and error in that order.
 */
using System;

namespace AT.Communication.Devices
{
    public class TransactionCompletedArgs<T> : EventArgs
    {
        public bool ConfirmationTimeout { get; set; }
        public bool Timeout { get; set; }
        public bool Canceled { get; set; }
        public Exception Error { get; set; }
        public bool HasError
        {
            get { return Error != null; }
        }

        /// <summary>
        /// Returns is request was succesful and answer was recieved from target device (answer is complete, not data package etc).
        /// </summary>
        public virtual bool CompletedSuccesful
        {
            // Success needs all three flags false, a response present and no error.
            // Equals(Response, null) works for both value and reference T.
            get { return !ConfirmationTimeout && !Timeout && !Canceled && !Equals(Response, null) && !HasError; }
        }

        public T Request { get; set; }
        public T Response { get; set; }

        public override string ToString()
        {
            // The checks are ordered, so Timeout together with Error reads as "timeout". If only
            // ConfirmationTimeout is set, none of them match and the base ToString returns the
            // type name.
            if (CompletedSuccesful)
            {
                return "Transaction completed successfully";
            }
            if (Canceled)
            {
                return "Transaction canceled";
            }
            if (Timeout)
            {
                return "Transaction error - timeout";
            }
            if (HasError)
            {
                return string.Format("Transaction error - {0}", Error.Message);
            }

            return base.ToString();
        }
    }
}
