/*
 * Drives one request/response exchange. Run subscribes to received frames, starts a timer and
 * sends the request. The first outcome, whether a received frame, the timer firing, a cancel or an
 * exception in OnRun, becomes TTransactionArgs and goes through OnTransactionCompleted. That
 * method disposes the transaction and then raises TransactionCompleted. Disposal clears the event,
 * so any later outcome finds no subscriber.
 */
using System;
using AT.Communication.Protocols.Frames;
using AT.Prototypes;
using Apt.Utils.Threading;

namespace AT.Communication.Devices
{
    public abstract class TransactionBase<TFrame, TTransactionArgs> : FrameBasedCommunicationBase<TFrame>
        where TFrame : FrameBase where TTransactionArgs : TransactionCompletedArgs<TFrame>, new()
    {
        #region Fields

        private TimeSpan _timeout;
        private Timer _timer;

        #endregion Fields

        #region Events

        public virtual event AT.Prototypes.EventHandler<TTransactionArgs> TransactionCompleted;

        #endregion Events

        #region Constructors

        protected TransactionBase(TFrame request, TimeSpan timeout, IDataSource dataSource) : base(dataSource, request)
        {
            // The timer is only armed in OnRun; its Timeout event completes the transaction as
            // timed out.
            _timer = new Timer();
            _timer.Timeout += _timer_Timeout;

            _timeout = timeout;
        }

        private void _timer_Timeout(object sender, EventArgs e)
        {
            // A timeout carries the request but no response, so CompletedSuccesful is false for
            // it.
            OnTransactionCompleted(new TTransactionArgs()
                                               {
                                                   Canceled = false,
                                                   Request = Request,
                                                   Timeout = true
                                               });
        }

        protected override void OnDisposing()
        {
            base.OnDisposing();
            // Clearing the event drops every subscriber, so a transaction reports at most once to
            // the handlers it had.
            TransactionCompleted = null;

            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
        }

        #endregion Constructors

        protected virtual void OnTransactionCompleted(TTransactionArgs args)
        {
            // The handler is captured before Dispose, because OnDisposing sets the event to null.
            AT.Prototypes.EventHandler<TTransactionArgs> handler = TransactionCompleted;
            Dispose();
            // Null args, as sent by Cancel(false), dispose the transaction without notifying
            // anyone.
            if (handler != null && args != null)
                handler(this, args);
        }

        /// <summary>
        /// Start writing data
        /// </summary>
        public void Run()
        {
            try
            {
                // The frame handler is attached before sending, so a reply that arrives during
                // OnRun is not missed.
                FrameReceived += TransactionBase_FrameReceived;
                OnRun();
            }
            catch (Exception error)
            {
                // An exception from starting or sending becomes a completed transaction with Error
                // set; it is not rethrown to the caller.
                OnTransactionCompleted(new TTransactionArgs() { Request = Request, Error = error });
            }
        }

        private void TransactionBase_FrameReceived(FrameBase frame)
        {
            // Any received frame ends the transaction, and an exception recorded on the frame is
            // copied into Error.
            OnTransactionCompleted(new TTransactionArgs()
                                               {
                                                   Request = Request,
                                                   Response = (TFrame) frame,
                                                   Error = frame.Exception
                                               });
        }

        protected virtual void OnRun()
        {
            // The timer is started before sending, so the timeout also covers send time; a
            // 2-second TimeSpan gives 2000 ms.
            _timer.Run((int) _timeout.TotalMilliseconds);
            SendRequest();
        }

        /// <summary>
        /// Cancel current transact
        /// </summary>
        public virtual void Cancel()
        {
            OnTransactionCompleted(new TTransactionArgs() { Canceled = true, Request = Request, Timeout = false });
        }

        public void Cancel(bool raiseTransactionCompletedEvent)
        {
            // True reports the cancellation to subscribers; false disposes silently through the
            // null-args path.
            if (raiseTransactionCompletedEvent)
                this.Cancel();
            else
                OnTransactionCompleted(null);
        }
    }
}
