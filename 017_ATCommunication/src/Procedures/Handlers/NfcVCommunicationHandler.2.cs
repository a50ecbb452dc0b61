/*
 * Passes NfcV frames to an NfcV data source and translates its TransactionCompleted events into
 * TransactionCompletedEventArgs. RunRequest only starts the request, and results arrive through
 * the event handler. On a timeout the handler first cancels all device tasks, and in every case it
 * then reports the result. Status codes from the device are mapped to AtException errors, and a
 * failed mapping is itself reported as an Error transaction.
 */
using System;
using AT.Communication.Exceptions;
using AT.Communication.Procedures.Bases;
using AT.Communication.Protocols.AptN169Ut1NfcV;
using AT.Communication.Protocols.Frames;
using AT.Communication.Protocols.NfcV;
using AT.Communication.Protocols.NfcV.Exceptions;
using AT.Prototypes;
using TransactionCompletedArgs = AT.Communication.Devices.NfcV.TransactionCompletedArgsNfcV;

namespace AT.Communication.Procedures.Handlers
{
    public class NfcVCommunicationHandler : CommunicationHandlerBase
    {
        #region Prop abd fields

        private readonly INfcVDataSource _communicationDevice;

        public override TimeSpan Timeout => throw new NotImplementedException();

        #endregion Prop abd fields

        #region Constructor, Destructor

        public NfcVCommunicationHandler(INfcVDataSource communicationDevice)
        {
            if (communicationDevice == null) throw new ArgumentNullException(nameof(communicationDevice));

            _communicationDevice = communicationDevice;
            // Unsubscribed in Dispose; the device reference is kept, since the field is readonly.
            _communicationDevice.TransactionCompleted += _communicationDevice_TransactionCompleted;
        }

        #endregion Constructor, Destructor

        #region Public methods

        public override void Dispose()
        {
            if (_communicationDevice != null) _communicationDevice.TransactionCompleted -= _communicationDevice_TransactionCompleted;
        }

        public override void Cancel()
        {
            _communicationDevice.BreakAllTasks();
        }

        public override void RunRequest(Devices.Wmbus.TerminalDeviceBase terminal, FrameBase frame, TimeSpan timeout)
        {
            try
            {
                var nfcFrame = frame as NfcVFrame;
                // A frame that is not an NfcVFrame is rejected with an exception, which is
                // rethrown to the caller.
                if (nfcFrame == null)
                    throw new Exception("To nie jest ramka NfcVFrame");
                _communicationDevice.RunRequest(nfcFrame);
            }
            catch (Exception ex)
            {
                // A TagAwayException ends the call silently; every other exception propagates.
                if (ex is TagAwayException)
                    return;
                throw;
            }
        }

        public override void SetEncryptionKey(byte[] aesKey, TimeSpan timeout)
        {
            throw new NotImplementedException();
        }

        private void _communicationDevice_TransactionCompleted(object sender, TransactionCompletedArgs transaction)
        {
            try
            {
                // A timeout first breaks all device tasks, and the timed-out result is still
                // reported right after.
                if (transaction.ConfirmationTimeout || transaction.Timeout)
                    Cancel();
                OnTransactionCompleted(ToTransactionCompletedEventArgs(transaction));
            }
            catch (Exception ex)
            {
                // Exceptions from Cancel or from conversion, including an unmapped status code,
                // become an Error result.
                OnTransactionCompleted(new TransactionCompletedEventArgs() {Error = ex, Status = TransactionStatus.Error});
            }
        }

        #endregion Public methods

        #region Private methods

        private TransactionCompletedEventArgs ToTransactionCompletedEventArgs(TransactionCompletedArgs transactionCompletedArgs)
        {
            if (transactionCompletedArgs == null) throw new ArgumentNullException(nameof(transactionCompletedArgs)); 
            var eventArgs = new TransactionCompletedEventArgs()
            {
                Error = transactionCompletedArgs.Error,
                Request = transactionCompletedArgs.Request,
                Response = transactionCompletedArgs.Response
            };

            // Later checks override earlier ones, so their order sets precedence: error over
            // success, success over timeout, and timeout over canceled. When HasError is set with
            // a status code of 4, the status stays whatever the earlier flags chose.
            if (transactionCompletedArgs.Canceled)
                eventArgs.Status = TransactionStatus.Aborted;

            if (transactionCompletedArgs.Timeout || transactionCompletedArgs.ConfirmationTimeout)
                eventArgs.Status = TransactionStatus.Timeout;

            if (transactionCompletedArgs.CompletedSuccesful)
                eventArgs.Status = TransactionStatus.CompletedSuccessfully;

            if (transactionCompletedArgs.HasError && transactionCompletedArgs.StatusCode != 4)
                eventArgs.Status = TransactionStatus.Error;

            // Every status code other than Unknown and UtError is passed to ToAtException, after a
            // cast from int to byte, and the result replaces the device error.
            if (transactionCompletedArgs.StatusCode != (int) AnswerCodes.StatusCodeUnknown &&
                transactionCompletedArgs.StatusCode != (int) AnswerCodes.StatusCodeUtError)
                eventArgs.Error = ToAtException((byte) transactionCompletedArgs.StatusCode );

            return eventArgs;
        }

        private AtException ToAtException(byte status)
        {
            switch (status)
            {
                case (byte) AnswerCodes.StatusCodeTagHasAlarm:
                    return new AtException(AtErrorCodes.Bt1ErrorDeviceNoResponse);
                case (byte) AnswerCodes.StatusCodeUtError:
                    return new AtException(AtErrorCodes.RegisterHasError);
                default:
                    // Codes other than TagHasAlarm and UtError throw, and the event handler
                    // reports that as an Error transaction.
                    throw new ArgumentOutOfRangeException(nameof(status));
            }
        }

        #endregion Private methods
    }
}
