/*
 * Adapts an NfcV data source to the handler interface. Only NfcVFrame requests are accepted, and
 * they are passed straight to the source. Completions are converted into
 * TransactionCompletedEventArgs, with device status codes mapped to AtException errors. Reading
 * Timeout and calling SetEncryptionKey throw NotSupportedException. On a timeout, all source tasks
 * are broken before the timeout is reported.
 */
using System;

using AT.Communication.Devices.NfcV;
using AT.Communication.Devices.Wmbus;
using AT.Communication.Exceptions;
using AT.Communication.Procedures.Bases;
using AT.Communication.Protocols.AptN169Ut1NfcV;
using AT.Communication.Protocols.Frames;
using AT.Communication.Protocols.NfcV.Exceptions;
using AT.Prototypes;

namespace AT.Communication.Procedures.Handlers
{
    public class NfcVCommunicationHandler : CommunicationHandlerBase
    {
        #region Fields

        private readonly INfcVDataSource _communicationDevice;

        #endregion

        #region ctor

        public NfcVCommunicationHandler( INfcVDataSource communicationDevice )
        {
            if ( communicationDevice == null )
                throw new ArgumentNullException( "communicationDevice" );

            _communicationDevice = communicationDevice;
            _communicationDevice.TransactionCompleted += _communicationDevice_TransactionCompleted;
        }

        #endregion

        #region Properties

        public override TimeSpan Timeout
        {
            get { throw new NotSupportedException(); }
        }

        #endregion

        #region Public methods

        public override void Dispose()
        {
            // Only unsubscribes; the readonly source reference is kept, so Cancel still reaches it
            // afterwards.
            if ( _communicationDevice != null )
            {
                _communicationDevice.TransactionCompleted -= _communicationDevice_TransactionCompleted;
            }
        }

        public override void Cancel()
        {
            _communicationDevice.BreakAllTasks();
        }

        /// <summary>
        /// The timeout argument is unused, and a frame that is not an NfcVFrame throws. A
        /// TagAwayException from the source is swallowed, so the call returns normally; any other
        /// exception is rethrown with its original stack trace.
        /// </summary>
        public override void RunRequest( TerminalDeviceBase terminal, FrameBase frame, TimeSpan timeout )
        {
            try
            {
                NfcVFrame nfcFrame = frame as NfcVFrame;

                if ( nfcFrame == null )
                    throw new Exception( "To nie jest ramka NfcVFrame" );

                _communicationDevice.RunRequest( nfcFrame );
            }
            catch ( Exception ex )
            {
                if ( ex is TagAwayException )
                    return;
                else
                    throw;
            }
        }

        public override void SetEncryptionKey( byte[] aesKey, TimeSpan timeout )
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Event handlers

        private void _communicationDevice_TransactionCompleted( object sender, TransactionCompletedArgsNfcV transaction )
        {
            try
            {
                // The cancel comes first, and the transaction is reported in every case, timeouts
                // included.
                if ( transaction.ConfirmationTimeout || transaction.Timeout )
                    Cancel();
                OnTransactionCompleted( ToTransactionCompletedEventArgs( transaction ) );
            }
            catch ( Exception ex )
            {
                OnTransactionCompleted( new TransactionCompletedEventArgs {
                    Error = ex,
                    Status = TransactionStatus.Error
                } );
            }
        }

        #endregion

        #region Private methods

        private TransactionCompletedEventArgs ToTransactionCompletedEventArgs( TransactionCompletedArgsNfcV transactionCompletedArgs )
        {
            if ( transactionCompletedArgs == null )
                throw new ArgumentNullException( "transactionCompletedArgs" );

            // Later checks overwrite earlier ones, so HasError wins over CompletedSuccesful, which
            // wins over timeout, which wins over Canceled. With status code 4 the HasError check
            // is skipped, so such a transaction can still read as successful.
            var transactionCompletedEventArgs = new TransactionCompletedEventArgs {
                Error = transactionCompletedArgs.Error,
                Request = transactionCompletedArgs.Request,
                Response = transactionCompletedArgs.Response
            };

            if ( transactionCompletedArgs.Canceled )
                transactionCompletedEventArgs.Status = TransactionStatus.Aborted;

            if ( transactionCompletedArgs.Timeout || transactionCompletedArgs.ConfirmationTimeout )
                transactionCompletedEventArgs.Status = TransactionStatus.Timeout;

            if ( transactionCompletedArgs.CompletedSuccesful )
                transactionCompletedEventArgs.Status = TransactionStatus.CompletedSuccessfully;

            if ( transactionCompletedArgs.HasError && transactionCompletedArgs.StatusCode != 4 ) //not RegisterHasError
                transactionCompletedEventArgs.Status = TransactionStatus.Error;

            // Example: status code 1 sets Error to Bt1ErrorDeviceNoResponse and makes Status read
            // Error. Codes 0 and 4 add no error, and any other code makes ToAtException throw.
            if ( transactionCompletedArgs.StatusCode != 0 &&
                 transactionCompletedArgs.StatusCode != 4 ) //not RegisterHasError
                transactionCompletedEventArgs.Error = ToAtException( transactionCompletedArgs.StatusCode );

            return transactionCompletedEventArgs;
        }

        /// <summary>
        /// Maps 0x01 and 0x04 to AtException codes; other values throw ArgumentOutOfRangeException.
        /// </summary>
        private AtException ToAtException( byte status )
        {
            switch ( status )
            {
                case 0x01:
                    return new AtException( AtErrorCodes.Bt1ErrorDeviceNoResponse );
                case 0x04:
                    return new AtException( AtErrorCodes.RegisterHasError );
                default:
                    throw new ArgumentOutOfRangeException( "status" );
            }
        }

        #endregion

    }
}
