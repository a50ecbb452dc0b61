/*
 * Runs one request/response exchange over a data source and ends it through a received frame, a
 * timer timeout, a cancel, or an exception thrown while starting. Run subscribes to FrameReceived
 * and then calls OnRun, which starts the timeout timer and sends the request. Every ending goes
 * through OnTransactionCompleted, which takes a copy of the handler, disposes the transaction and
 * then raises the copy. TransactionCompletedArgs carries the outcome flags, and its
 * CompletedSuccesful and ToString turn them into a single verdict.
 */
using System;
using CALRIVAN.Communication.Protocols;
using CALRIVAN.Communication.Protocols.Frames;
using CALRIVAN.Prototypes;
using CALRIVAN.Threading;

namespace CALRIVAN.Communication.Devices
{
    public abstract class TransactionBase<TFrame, TTransactionArgs> : FrameBasedCommunicationBase<TFrame> where TFrame : FrameBase where TTransactionArgs : TransactionCompletedArgs<TFrame>, new()
    {
        /// <summary>
        /// Raised from OnTransactionCompleted only after the transaction has been disposed, so
        /// handlers receive an already-disposed sender.
        /// </summary>
        public virtual event CALRIVAN.Prototypes.EventHandler<TTransactionArgs> TransactionCompleted;

        private TimeSpan _timeout;
        private Timer _timer;

        /// <summary>
        /// The timer is created and wired here but not started; OnRun starts it, so the timeout is
        /// counted from Run and not from construction.
        /// </summary>
        protected TransactionBase(TFrame request, TimeSpan timeout, IDataSource dataSource) : base(dataSource, request)
        {
            _timer = new Timer();
            _timer.Timeout += _timer_Timeout;

            _timeout = timeout;
        }

        /// <summary>
        /// A timeout completion carries only the request, so Response is null and
        /// CompletedSuccesful is false.
        /// </summary>
        private void _timer_Timeout(object sender, EventArgs e)
        {
            OnTransactionCompleted(new TTransactionArgs() { Canceled = false, Request = Request, Timeout = true });
        }

        protected override void OnDisposing()
        {
            base.OnDisposing();

            // Clearing the subscribers means that a completion raised after disposal has no
            // handler and notifies no one.
            TransactionCompleted = null;

            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
        }

        protected virtual void OnTransactionCompleted(TTransactionArgs args)
        {
            // The handler must be copied before Dispose, because OnDisposing sets
            // TransactionCompleted to null and the event would otherwise never be raised.
            var evt = TransactionCompleted;

            Dispose();

            // Null args come from Cancel(false) and mean "dispose without notifying".
            if (evt != null && args != null)
            {
                evt(this, args);
            }
        }

        public void Run()
        {
            try
            {
                // The handler is attached before OnRun sends the request, so a reply that arrives
                // straight after the send is still caught; any exception from OnRun becomes an
                // Error completion.
                FrameReceived += TransactionBase_FrameReceived;
                OnRun();
            }
            catch (Exception exception)
            {
                OnTransactionCompleted(new TTransactionArgs() { Request = Request, Error = exception });
            }
        }

        private void TransactionBase_FrameReceived(FrameBase frame)
        {
            // The frame's own Exception is copied into Error, so a frame that arrives but failed
            // still reports HasError and is not treated as a success.
            OnTransactionCompleted(new TTransactionArgs() { Request = Request, Response = (TFrame)(object)frame, Error = frame.Exception });
        }

        protected virtual void OnRun()
        {
            // TotalMilliseconds is truncated to int, so a timeout of 1.9 ms runs as 1 ms.
            _timer.Run((int)_timeout.TotalMilliseconds);

            SendRequest();
        }

        public virtual void Cancel()
        {
            OnTransactionCompleted(new TTransactionArgs() { Canceled = true, Request = Request, Timeout = false });
        }

        /// <summary>
        /// Passing false disposes the transaction without raising TransactionCompleted; passing
        /// true goes through the overridable Cancel().
        /// </summary>
        public void Cancel(bool raiseTransactionCompletedEvent)
        {
            if (raiseTransactionCompletedEvent)
            {
                Cancel();
                return;
            }

            OnTransactionCompleted(null);
        }

        protected override TFrame GetResponse(byte[] dataReceived, TFrame request)
        {
            //just an override to prevent using the base class flow in ready data event
            throw new NotImplementedException();
        }

        protected override bool IsBufferingData
        {
            get
            {
                //just an override to prevent using the base class flow in ready data event
                throw new NotImplementedException();
            }
        }
    }

    public class TransactionCompletedArgs<T> : EventArgs
    {
        public bool ConfirmationTimeout { get; set; }
        public bool Timeout { get; set; }
        public bool Canceled { get; set; }

        public bool HasError
        {
            get { return Error != null; }
        }

        public virtual bool CompletedSuccesful
        {
            get
            {
                // Equals(Response, null) works for any T, so success needs a response as well as
                // no flag set and no error.
                return !ConfirmationTimeout && !Timeout && !Canceled && !Equals(Response, null) && !HasError;
            }
        }

        public T Request { get; set; }
        public T Response { get; set; }
        public Exception Error { get; set; }

        /// <summary>
        /// The checks run in a fixed order: success, canceled, timeout, error. If both Timeout and
        /// Error are set, the text is "timeout"; if only ConfirmationTimeout is set, the text falls
        /// through to base.ToString().
        /// </summary>
        public override string ToString()
        {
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
