/*
 * Adds an acknowledgement deadline to a transaction. The ack timer starts in the constructor, so
 * it runs from construction and not from Run. Incoming data that IsAckFrame recognises as an
 * acknowledgement stops the ack timer before the base class handles it. If the ack timer expires
 * first, the transaction completes with both Timeout and AckTimeout set, and disposal also
 * releases the ack timer.
 */
using System;
using CALRIVAN.Communication.Protocols.Frames;
using CALRIVAN.Prototypes;
using CALRIVAN.Threading;

namespace CALRIVAN.Communication.Devices
{
    public abstract class TransactionWithAckBase<TFrame, TTransactionArgs> : TransactionBase<TFrame, TTransactionArgs> where TFrame : FrameBase where TTransactionArgs : TransactionWithAckCompletedArgs<TFrame>, new()
    {
        private Timer _ackTimer;
        
        protected abstract bool IsAckFrame(byte[] dataReceived, TFrame request);

        protected TransactionWithAckBase(TFrame request, TimeSpan timeout, TimeSpan ackTimeout, IDataSource dataSource) : base(request, timeout, dataSource)
        {
            _ackTimer = new Timer();
            _ackTimer.Timeout += _timer_Timeout;
            // Started at once, before Run and before the request is sent, unlike the base timeout
            // timer.
            _ackTimer.Run((int)ackTimeout.TotalMilliseconds);
        }

        private void _timer_Timeout(object sender, EventArgs e)
        {
            OnTransactionCompleted(new TTransactionArgs() { Canceled = false, Request = Request, Timeout = true, AckTimeout = true});
        }

        protected override void OnDataRecived(byte[] dataReceived)
        {
            // The null-conditional call covers data that arrives after disposal has set _ackTimer
            // to null.
            if (IsAckFrame(dataReceived, Request))
                _ackTimer?.Stop();
            base.OnDataRecived(dataReceived);
        }

        protected override void OnDisposing()
        {
            base.OnDisposing();

            if (_ackTimer != null)
            {
                _ackTimer.Dispose();
                _ackTimer = null;
            }
        }
    }

    public class TransactionWithAckCompletedArgs<T> : TransactionCompletedArgs<T>
    {
        public bool AckTimeout { get; set; }

        public override bool CompletedSuccesful
        {
            // A transaction that got its response but whose acknowledgement timed out still counts
            // as failed.
            get { return base.CompletedSuccesful && !AckTimeout; }
        }
    }
}
