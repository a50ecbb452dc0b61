/*
 * Abstract transport that procedures drive. RunRequest and SetEncryptionKey start work on the
 * device and Cancel stops it. Each outcome comes back asynchronously through TransactionCompleted,
 * which subclasses raise with OnTransactionCompleted. ProcedureBase subscribes to that event from
 * its construction until it completes or is disposed.
 */
using System;
using AT.Communication.Devices.Wmbus;
using AT.Communication.Protocols.Frames;

namespace AT.Communication.Procedures.Bases
{
    public abstract class CommunicationHandlerBase : IDisposable
    {
        #region Events

        public event TransactionCompletedEventHandler TransactionCompleted;

        #endregion

        #region Properties

        public abstract TimeSpan Timeout { get; }

        #endregion

        #region Public methods

        public abstract void Dispose();

        public abstract void Cancel();

        public abstract void RunRequest(TerminalDeviceBase terminal, FrameBase frame, TimeSpan timeout);

        public abstract void SetEncryptionKey(byte[] aesKey, TimeSpan timeout);

        #endregion

        #region Protected methods

        protected virtual void OnTransactionCompleted(TransactionCompletedEventArgs args)
        {
            var handler = TransactionCompleted;
            if (handler != null)
                handler(this, args);
        }

        #endregion

    }
}
