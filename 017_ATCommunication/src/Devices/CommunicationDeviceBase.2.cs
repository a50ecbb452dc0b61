/*
 * Base class that turns requests into transactions over one shared data source and reports their
 * outcomes through events. RunRequest asks the subclass whether a request may start and which
 * transaction to build, records it in Transactions under TransactionSync, wires its events, then
 * runs it outside the lock. On completion the transaction is removed and TransactionCompleted is
 * raised, both still under the lock. Initialize must run before any request, and disposal cancels
 * outstanding transactions without raising events.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Protocols.Frames;
using AT.Prototypes;
using Apt.Utils.Threading;

namespace AT.Communication.Devices
{
    public abstract class CommunicationDeviceBase<TFrame, TRequest, TTransaction, TTransactionArgs> : DeviceBase, ICommunicationDevice<TTransactionArgs, TFrame> 
        where TFrame : FrameBase
        where TTransaction : TransactionBase<TFrame, TTransactionArgs> 
        where TTransactionArgs : TransactionCompletedArgs<TFrame>, new()
    {
        #region Fields
        /// <summary>
        /// Guards Transactions and completion dispatch. Monitor locks are reentrant, so a
        /// completion raised on the thread that already holds the lock does not deadlock.
        /// </summary>
        protected readonly object TransactionSync = new object();
        #endregion Fields

        #region Constructors

        protected CommunicationDeviceBase()
        {
        }

        #endregion Constructors

        protected void Initialize(IDataSource dataSource, TimeSpan timeout)
        {
            if (dataSource == null)
                throw new ArgumentNullException(nameof(dataSource));

            // Capacity 1 fits subclasses that allow a single active transaction, though the list
            // itself may grow.
            Transactions = new List<TTransaction>(1);
            Timeout = timeout;

            // With OwnsDataSource false, OnDisposing only drops the DataSource reference and never
            // disposes the source itself.
            OwnsDataSource = false;
            DataSource = dataSource;
        }

        #region Properties
        /// <summary>
        /// Connector need for this device - ISerialPort or IPort for example
        /// </summary>
        public IDataSource DataSource { get; protected set; }
        protected bool OwnsDataSource { get; private set; }
        public TimeSpan Timeout { get; set; }
        protected List<TTransaction> Transactions { get; private set; }

        protected override void OnDisposing()
        {
            lock (TransactionSync)
            {
                if (Transactions != null)
                {
                    foreach (var transaction in Transactions)
                        transaction.Cancel(false);
                    Transactions.Clear();
                    Transactions = null;
                }
            }

            if (OwnsDataSource && DataSource != null)
            {
                DataSource.Dispose();
            }

            DataSource = null;
        }

        #region Transaction

        protected void RunRequest(TRequest request)
        {
            RunRequest(request, Timeout);
        }

        protected void RunRequest(TRequest request, TaskCompletedEventHandler<TTransactionArgs, TFrame> callback)
        {
            TaskCompletedEventHandler<TTransactionArgs, TFrame> onTransactionCompleted =
                null;

            // One-shot subscription: the handler removes itself on the first TransactionCompleted
            // raised afterwards, whichever transaction that event belongs to.
            onTransactionCompleted += result =>
                                      {
                                          TransactionCompleted -= onTransactionCompleted;

                                          if (callback != null)
                                              callback(result);
                                      };

            TransactionCompleted += onTransactionCompleted;
            RunRequest(request);
        }

        public virtual void RunRequest(TRequest request, TimeSpan timeout)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);

            TTransaction transaction;

            lock (TransactionSync)
            {
                // Transactions is null before Initialize and after disposal.
                if (Transactions == null) throw new NullReferenceException(nameof(Transactions));
                // The subclass decides, for example refusing while the list is non-empty; a
                // refusal throws and adds nothing.
                if (!CanRunNextRequest(request, Transactions))
                    throw new Exception("You can not run next task.");

                transaction = GetTransaction(request, timeout);
                Transactions.Add(transaction);

                transaction.TransactionCompleted += Transaction_TransactionCompleted;
                transaction.FrameSent += transaction_FrameSent;
            }

            // Runs outside the lock; if Run fails, the transaction completes through
            // Transaction_TransactionCompleted, which takes the lock again.
            transaction.Run();
        }

        private void transaction_FrameSent(FrameBase frame)
        {
            if (FrameSent != null)
                FrameSent(frame);
        }

        public event FrameEventHandler FrameSent;

        #endregion Transaction

        #region Event handler

        private void Transaction_TransactionCompleted(object sender, TTransactionArgs e)
        {
            lock (TransactionSync)
            {
                if (Transactions != null)
                    Transactions.Remove((TTransaction) sender);
                OnTransactionCompleted(e);
            }
        }

        #endregion Event handler

        #region Events

        /// <summary>
        /// This event is completed if transaction is completed or canceled or data was readed from device - use this for master
        /// </summary>
        public event TaskCompletedEventHandler<TTransactionArgs, TFrame> TransactionCompleted;

        #endregion Events

        /// <summary>
        /// Copied to a local first so that a subscriber removing itself between the check and the
        /// call cannot cause a null invocation.
        /// </summary>
        protected virtual void OnTransactionCompleted(TTransactionArgs transaction)
        {
            TaskCompletedEventHandler<TTransactionArgs, TFrame> handler = TransactionCompleted;
            if (handler != null) handler(transaction);
        }

        #endregion Properties

        /// <summary>
        /// Called under TransactionSync with the live list, so an implementation can inspect it
        /// without further locking.
        /// </summary>
        protected abstract bool CanRunNextRequest(TRequest requestToRun, List<TTransaction> currentlyActiveTransactions);
        protected abstract TTransaction GetTransaction(TRequest request, TimeSpan timeout);
    }
}
