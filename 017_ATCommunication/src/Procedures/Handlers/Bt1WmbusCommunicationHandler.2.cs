/*
 * Adapts a BT1 Wmbus device to the common handler interface. Requests and key changes are pushed
 * to the device, and its TransactionCompleted event is translated into
 * TransactionCompletedEventArgs. Each outgoing call (request, key change or cancel) first passes
 * through WaitBeforeFrameSending, which uses the shared _lastFrameSend timestamp to keep calls at
 * least 100 ms apart. A timed-out transaction is not reported at once: it is stored and the device
 * is cancelled. The stored result is then reported in place of the next broadcast-without-answer
 * completion. Answer codes other than Ok replace the error with a mapped AtException.
 */
using System;
using AT.Communication.Devices.Wmbus;
using AT.Communication.Devices.Wmbus.Converters.AT_Wmbus_02;
using AT.Communication.Exceptions;
using AT.Communication.Procedures.Bases;
using AT.Communication.Protocols.BT1;
using AT.Communication.Protocols.Frames;
using AT.Communication.Protocols.Wmbus;
using Apt.Utils.Threading;
using TransactionCompletedArgs = AT.Communication.Devices.Wmbus.Converters.AT_Wmbus_02.TransactionCompletedArgs;
using Frame = AT.Communication.Protocols.Wmbus.Frame;

namespace AT.Communication.Procedures.Handlers
{
    public class Bt1WmbusCommunicationHandler : CommunicationHandlerBase
    {
        #region Prop abd fields

        private Device _communicationDevice;
        /// <summary>
        /// Holds a timed-out transaction until a broadcast-without-answer completion arrives; it is
        /// reported once and then cleared.
        /// </summary>
        private TransactionCompletedArgs _lastCompletedArgs;
        /// <summary>
        /// UTC time of the last outgoing call; null until the first one.
        /// </summary>
        private DateTime? _lastFrameSend;


        public override TimeSpan Timeout => _communicationDevice.Timeout;

        #endregion Prop abd fields

        #region Constructor, Destructor

        public Bt1WmbusCommunicationHandler(Device communicationDevice)
        {
            if (communicationDevice == null) throw new ArgumentNullException(nameof(communicationDevice));
            _communicationDevice = communicationDevice;
            // Unsubscribed in Dispose, which also drops the device reference.
            _communicationDevice.TransactionCompleted += _communicationDevice_TransactionCompleted;
        }

        #endregion Constructor, Destructor

        #region Public methods

        public override void Dispose()
        {
            if (_communicationDevice != null)
            {
                _communicationDevice.TransactionCompleted -= _communicationDevice_TransactionCompleted;
                _communicationDevice = null;
            }
        }

        public override void Cancel()
        {
            // Cancel counts as an outgoing call, so it is spaced like a request.
            WaitBeforeFrameSending();
            _communicationDevice.BreakAll();
        }

        public override void RunRequest(TerminalDeviceBase terminal, FrameBase frame, TimeSpan timeoput)
        {
            WaitBeforeFrameSending();
            // The device timeout is overwritten on each request and keeps that value for later
            // calls.
            _communicationDevice.Timeout = timeoput;
            // The cast throws InvalidCastException for frames that are not Wmbus frames.
            _communicationDevice.SaveReadT2(terminal, (Frame) frame);
        }

        public override void SetEncryptionKey(byte[] aesKey, TimeSpan timeout)
        {
            WaitBeforeFrameSending();
            _communicationDevice.Timeout = timeout;
            _communicationDevice.SetAesKey(aesKey);
        }

        /// <summary>
        /// Sleeps for whatever remains of 100 ms since the previous call, so a call made 30 ms
        /// after the last one sleeps 70 ms. If the measured gap is zero or negative, as when the
        /// clock moves back, there is no sleep. The timestamp is taken after sleeping, so it marks
        /// the actual send time.
        /// </summary>
        private void WaitBeforeFrameSending()
        {
            if (_lastFrameSend.HasValue)
            {
                var diff = (DateTime.UtcNow - _lastFrameSend.Value).TotalMilliseconds;
                if(diff < 100)
                {
                    var sleep_time = 100;
                    if (diff > 0)
                    {
                        sleep_time = (int) (sleep_time - diff);
                        Thread.Sleep(sleep_time);
                    }
                }
            }
           _lastFrameSend = DateTime.UtcNow;
        }

        private void _communicationDevice_TransactionCompleted(TransactionCompletedArgs transaction)
        {
            try
            {
                //Obsługa rozgłaszania (broadcast)
                if (transaction.Request.CommandField.CommandCode == CommandCodes.BroadcastNoAnswer)
                {
                    var args = _lastCompletedArgs;
                    _lastCompletedArgs = null;
                    OnTransactionCompleted(ToTransactionCompletedEventArgs(args ?? transaction));
                    return;
                }
                // Obsługa timeout
                if (transaction.ConfirmationTimeout || transaction.Timeout)
                {

                    // The result is remembered instead of reported. Cancel then breaks all device
                    // work and also keeps the 100 ms spacing.
                    _lastCompletedArgs = transaction;
                    Cancel();                    
                    return;
                }     
                //Normalna obsługa
                OnTransactionCompleted(ToTransactionCompletedEventArgs(transaction));
            }
            catch (Exception ex)
            {
                // Any failure during conversion, including an unknown answer code, is reported as
                // an Error transaction instead of escaping the device event.
                OnTransactionCompleted(new TransactionCompletedEventArgs() { Error = ex, Status = TransactionStatus.Error });
            }
        }

        #endregion Public methods

        #region Private methods

        private TransactionCompletedEventArgs ToTransactionCompletedEventArgs(TransactionCompletedArgs transactionCompletedArgs)
        {
            if (transactionCompletedArgs == null) throw new ArgumentNullException(nameof(transactionCompletedArgs));

            var eventArgs = new TransactionCompletedEventArgs
            {
                Error = transactionCompletedArgs.Error,
                Request = transactionCompletedArgs.Request,
                Response = transactionCompletedArgs.Response
            };

            // Later checks override earlier ones: error beats success, success beats timeout, and
            // timeout beats canceled. When no flag is set, Status keeps its default value.
            if (transactionCompletedArgs.Canceled)
                eventArgs.Status = TransactionStatus.Aborted;

            if (transactionCompletedArgs.Timeout || transactionCompletedArgs.ConfirmationTimeout)
                eventArgs.Status = TransactionStatus.Timeout;

            if (transactionCompletedArgs.CompletedSuccesful)
                eventArgs.Status = TransactionStatus.CompletedSuccessfully;

            if (transactionCompletedArgs.HasError)
                eventArgs.Status = TransactionStatus.Error;


            // A missing answer code leaves the device error as it is; any code other than Ok
            // replaces it.
            if (transactionCompletedArgs.AnswerCode.HasValue)
            {
                if(transactionCompletedArgs.AnswerCode != AnswerCodes.Ok)
                   eventArgs.Error = ToAtException(transactionCompletedArgs.AnswerCode.Value);
            }

            return eventArgs;
        }

        private AtException ToAtException(AnswerCodes answerCode)
        {
            switch (answerCode)
            {
                case AnswerCodes.ErrorDevice:
                    return new AtException(AtErrorCodes.Bt1ErrorDevice);
                case AnswerCodes.ErrorDeviceNoResponse:
                    return new AtException(AtErrorCodes.Bt1ErrorDeviceNoResponse);
                case AnswerCodes.ErrorNoAccess:
                    return new AtException(AtErrorCodes.Bt1ErrorNoAccess);
                case AnswerCodes.ErrorSoft:
                    return new AtException(AtErrorCodes.Bt1ErrorSoft);
                case AnswerCodes.Ok:
                    return null;
                default:
                    // Unknown codes throw, and the event handler turns this into an Error result.
                    throw new ArgumentOutOfRangeException(nameof(answerCode));
            }
        }

        #endregion Private methods
    }
}
