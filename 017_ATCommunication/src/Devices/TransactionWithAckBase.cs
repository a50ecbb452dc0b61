/*
 * Adds an acknowledgement deadline to a transaction. A timer started at construction completes the
 * transaction as timed out unless an incoming frame that IsAckFrame recognizes stops it first. All
 * received data still goes on to the base transaction handling.
 */
using System;
using AT.Communication.Protocols.Frames;
using AT.Prototypes;
using Apt.Utils.Threading;

namespace AT.Communication.Devices
{
    public abstract class TransactionWithAckBase<TFrame, TTransactionArgs> :
        TransactionBase<TFrame, TTransactionArgs>
        where TFrame : FrameBase
        where TTransactionArgs : TransactionWithAckCompletedArgs<TFrame>, new()
    {
        private Timer _ackTimer;

        protected TransactionWithAckBase(TFrame request, TimeSpan timeout, TimeSpan ackTimeout, IDataSource dataSource) : base
            (request, timeout, dataSource)
        {
            _ackTimer = new Timer();
            _ackTimer.Timeout += _timer_Timeout;
            // Casting TotalMilliseconds to int drops the fraction, so a timeout of 250.9 ms runs
            // as 250.
            _ackTimer.Run((int)ackTimeout.TotalMilliseconds);
        }

        private void _timer_Timeout(object sender, EventArgs e)
        {
            var transactionArgs = new TTransactionArgs
                                        {
                                            Canceled = false,
                                            Request = Request,
                                            Timeout = true,
                                            AckTimeout = true
                                        };

            // Both Timeout and AckTimeout are set, so CompletedSuccesful reports false for this
            // result.
            OnTransactionCompleted(transactionArgs);
        }

        protected override void OnDataRecived(byte[] dataReceived)
        {
            if (IsAckFrame(dataReceived, Request))
                _ackTimer?.Stop();
            // Ack frames are forwarded too, so the base handler sees every frame, including the
            // one that stopped the timer.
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

        protected abstract bool IsAckFrame(byte[] dataReceived, TFrame request);
    }
}
