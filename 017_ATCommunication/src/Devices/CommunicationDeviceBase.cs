/*
 * Runs requests as transactions over a data source, and Initialize must run first because it
 * creates the transaction list. Under TransactionSync, RunRequest asks the derived class whether
 * the request may start beside the active transactions, builds one through GetTransaction, records
 * it and subscribes to its events. It then runs the transaction outside the lock. On completion
 * the transaction is removed and TransactionCompleted is raised, and FrameSent from any
 * transaction is re-raised by the device. Disposal cancels pending transactions and disposes the
 * data source only when OwnsDataSource is set.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Protocols.Frames;

namespace AT.Communication.Devices
{
  public abstract class CommunicationDeviceBase<TFrame, TRequest, TTransaction, TTransactionArgs>
    : DeviceBase, ICommunicationDevice<TTransactionArgs, TFrame>
    where TFrame : FrameBase
    where TTransaction : TransactionBase<TFrame, TTransactionArgs>
    where TTransactionArgs : TransactionCompletedArgs<TFrame>, new()
  {
    public event FrameEventHandler FrameSent;
    public event TaskCompletedEventHandler<TTransactionArgs, TFrame> TransactionCompleted;
    /// <summary>
    /// Both RunRequest and the completion handler take this lock around the transaction list.
    /// </summary>
    protected readonly object TransactionSync = new object();

    protected CommunicationDeviceBase() { }

    protected void Initialize(Prototypes.IDataSource dataSource, TimeSpan timeout)
    {
      if (dataSource == null)
        throw new ArgumentNullException("dataSource");

      Transactions = new List<TTransaction>(1);
      Timeout = timeout;
      // Ownership is cleared here, so disposing the device leaves the given source open.
      OwnsDataSource = false;
      DataSource = dataSource;
    }

    public Prototypes.IDataSource DataSource { get; protected set; }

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
        DataSource.Dispose();

      DataSource = null;
    }

    protected abstract bool CanRunNextRequest(TRequest requestToRun, List<TTransaction> currentlyActiveTransactions);

    protected void RunRequest(TRequest request)
    {
      RunRequest(request, this.Timeout);
    }

    protected void RunRequest(TRequest request, TaskCompletedEventHandler<TTransactionArgs, TFrame> callback)
    {
      // This is declared before it is assigned so the lambda can refer to itself and unsubscribe
      // after it first fires. It handles only the first TransactionCompleted raised after
      // subscribing, from whichever transaction raises it.
      TaskCompletedEventHandler<TTransactionArgs, TFrame> onTransactionCompleted = null;
      onTransactionCompleted = result =>
      {
        this.TransactionCompleted -= onTransactionCompleted;
        if (callback != null)
          callback(result);
      };

      // Subscribing before RunRequest means a completion raised during Run is not missed.
      this.TransactionCompleted += onTransactionCompleted;
      this.RunRequest(request);
    }

    public virtual void RunRequest(TRequest request, TimeSpan timeout)
    {
      if (IsDisposed)
        throw new ObjectDisposedException(GetType().Name);

      TTransaction transaction;
      lock (TransactionSync)
      {
        if (Transactions == null)
          throw new NullReferenceException("Transactions");

        if (!CanRunNextRequest(request, this.Transactions))
          throw new Exception("You can not run next task.");

        transaction = GetTransaction(request, timeout);

        Transactions.Add(transaction);
        transaction.TransactionCompleted += Transaction_TransactionCompleted;
        transaction.FrameSent += transaction_FrameSent;
      }

      // Run happens after the lock is released, so other threads can start or finish transactions
      // meanwhile.
      transaction.Run();
    }

    private void transaction_FrameSent(FrameBase frame)
    {
      if (this.FrameSent != null)
        this.FrameSent(frame);
    }

    private void Transaction_TransactionCompleted(object sender, TTransactionArgs e)
    {
      lock (TransactionSync)
      {
        if (Transactions != null)
          Transactions.Remove((TTransaction)sender);
        
        // Subscribers are invoked while the lock is held, so concurrent RunRequest calls wait for
        // them.
        OnTransactionCompleted(e);
      }
    }

    protected virtual void OnTransactionCompleted(TTransactionArgs transaction)
    {
      // The local copy avoids a null call if another thread unsubscribes between the check and the
      // invoke.
      var onTransactionCompleted = TransactionCompleted;
      if (onTransactionCompleted != null)
        onTransactionCompleted(transaction);
    }
    
    protected abstract TTransaction GetTransaction(TRequest request, TimeSpan timeout);
  }
}
