/*
 * Adapts an AT_Wmbus_02 converter device to the handler interface. Requests and key changes go to
 * the device only after a gap of at least 100 ms since the previous send or cancel. Device
 * completions are converted into TransactionCompletedEventArgs. A timeout is not reported at once:
 * the device is told to break all work, and the timed-out transaction is held until a
 * PsionCmdSaveReadRegT2 transaction completes. The held transaction is then reported in place of
 * that one.
 */
using System;
using AT.Communication.Devices.Wmbus.Converters.AT_Wmbus_02;
using AT.Communication.Exceptions;
using AT.Communication.Procedures.Bases;
using AT.Communication.Protocols.BT1;
using Apt.Utils.Threading;
using Device = AT.Communication.Devices.Wmbus.Converters.AT_Wmbus_02.Device;

namespace AT.Communication.Procedures.Handlers
{
    public class Bt1WmbusCommunicationHandler : CommunicationHandlerBase
    {
        #region Fields

        private Device _communicationDevice;
        /// <summary>
        /// Holds a timed-out transaction until the next PsionCmdSaveReadRegT2 completion reports
        /// and clears it.
        /// </summary>
        private TransactionCompletedArgs _lastCompletedArgs;
        /// <summary>
        /// UTC time of the last send or cancel, used to space calls to the device; null before the
        /// first one.
        /// </summary>
        private DateTime? _lastFrameSend;

        #endregion

        #region ctor

        public Bt1WmbusCommunicationHandler( Device communicationDevice )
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
            get { return _communicationDevice.Timeout; }
        }

        #endregion

        #region Event handlers

        private void _communicationDevice_TransactionCompleted( TransactionCompletedArgs transaction )
        {
            try
            {
                if ( transaction.Request.CommandField.CommandCode == Protocols.BT1.Commands.CommandCode.PsionCmdSaveReadRegT2 ) // nieudane wyjscie z trybu serwisowego
                {
                    // Reading and clearing the field before reporting makes a held timeout report
                    // only once. With nothing held, this transaction is reported itself.
                    TransactionCompletedArgs lastCompletedArgs = _lastCompletedArgs;
                    _lastCompletedArgs = null;
                    OnTransactionCompleted( ToTransactionCompletedEventArgs( lastCompletedArgs ?? transaction ) );
                    return;
                }

                if ( transaction.ConfirmationTimeout || transaction.Timeout )
                {
                    // An earlier held transaction is overwritten, so only the latest timeout is
                    // kept.
                    _lastCompletedArgs = transaction;
                    Cancel();
                }
                else
                    OnTransactionCompleted( ToTransactionCompletedEventArgs( transaction ) );
            }
            catch ( Exception ex )
            {
                // An exception from the conversion, such as an unmapped answer code, or from a
                // subscriber is reported as an Error transaction with no request or response.
                OnTransactionCompleted( new TransactionCompletedEventArgs {
                    Error = ex,
                    Status = TransactionStatus.Error
                } );
            }
        }

        #endregion

        #region Public methods

        public override void Dispose()
        {
            if ( _communicationDevice != null )
            {
                _communicationDevice.TransactionCompleted -= _communicationDevice_TransactionCompleted;
                _communicationDevice = null;
            }
        }

        /// <summary>
        /// Cancel also waits for the send gap and counts as a send when timing the next call.
        /// </summary>
        public override void Cancel()
        {
            WaitBeforeFrameSending();
            _communicationDevice.BreakAll();
        }

        /// <summary>
        /// The device timeout is set on every call before sending. The frame must be a
        /// Protocols.Wmbus.Frame, or the cast throws InvalidCastException.
        /// </summary>
        public override void RunRequest( Communication.Devices.Wmbus.TerminalDeviceBase terminal, Communication.Protocols.Frames.FrameBase frame, TimeSpan timeoput )
        {
            WaitBeforeFrameSending();
            _communicationDevice.Timeout = timeoput;
            _communicationDevice.SaveReadT2( terminal, ( Protocols.Wmbus.Frame ) frame );
        }

        public override void SetEncryptionKey( byte[] aesKey, TimeSpan timeout )
        {
            WaitBeforeFrameSending();
            _communicationDevice.Timeout = timeout;
            _communicationDevice.SetAesKey( aesKey );
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Example: a call 40 ms after the previous one sleeps 60 ms, while the first call or one
        /// made 150 ms later does not sleep. The time is recorded after any sleep.
        /// </summary>
        private void WaitBeforeFrameSending()
        {
            if ( _lastFrameSend.HasValue )
            {
                double differenceMs = (DateTime.UtcNow - _lastFrameSend.Value).TotalMilliseconds;
                if ( differenceMs < 100 )
                {
                    int sleepTime = 100;
                    // A difference of zero or less skips the sleep.
                    if ( differenceMs > 0 )
                    {
                        sleepTime = ( int ) ( sleepTime - differenceMs );
                        Thread.Sleep( sleepTime );
                    }
                }
            }

            _lastFrameSend = DateTime.UtcNow;
        }

        private TransactionCompletedEventArgs ToTransactionCompletedEventArgs( TransactionCompletedArgs transactionCompletedArgs )
        {
            if ( transactionCompletedArgs == null )
                throw new ArgumentNullException( "transactionCompletedArgs" );

            // The checks run in order and later ones overwrite the status. HasError therefore wins
            // over CompletedSuccesful, which wins over timeout, which wins over Canceled. For
            // example, a transaction flagged both Canceled and Timeout is reported as Timeout.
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

            if ( transactionCompletedArgs.HasError )
                transactionCompletedEventArgs.Status = TransactionStatus.Error;

            // An answer code other than Ok sets Error, which makes Status read Error even when the
            // flags said success.
            if ( transactionCompletedArgs.AnswerCode != null )
            {
                if ( transactionCompletedArgs.AnswerCode.Value != AnswerCodes.Ok )
                    transactionCompletedEventArgs.Error = ToAtException( transactionCompletedArgs.AnswerCode.Value );
            }

            return transactionCompletedEventArgs;
        }

        /// <summary>
        /// Maps the four error answer codes to AtException codes; Ok gives null and any other value
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        private AtException ToAtException( AnswerCodes answerCode )
        {
            switch ( answerCode )
            {
                case AnswerCodes.ErrorDevice:
                    return new AtException( AtErrorCodes.Bt1ErrorDevice );
                case AnswerCodes.ErrorDeviceNoResponse:
                    return new AtException( AtErrorCodes.Bt1ErrorDeviceNoResponse );
                case AnswerCodes.ErrorNoAccess:
                    return new AtException( AtErrorCodes.Bt1ErrorNoAccess );
                case AnswerCodes.ErrorSoft:
                    return new AtException( AtErrorCodes.Bt1ErrorSoft );
                case AnswerCodes.Ok:
                    return null;
                default:
                    throw new ArgumentOutOfRangeException( "answerCode" );
            }
        }

        #endregion
    }
}
