/*
 * Procedure that chooses between two timeouts: Timeout returns timeoutFac while IsInFacMode is
 * true and timeout otherwise. A procedure that starts outside that mode watches the handler's
 * transactions. It switches to the mode for good after the first successful one whose request is a
 * BT1 Frame with command code PsionCmdSaveReadRegT2, and then stops watching.
 */
using System;
using AT.Communication.Devices.Wmbus;
using AT.Communication.Protocols.BT1;

namespace AT.Communication.Procedures.Bases.Procedures
{
    public abstract class ProcedureFacTimeoutBase : ProcedureBase
    {
        private readonly TimeSpan _timeout;
        private readonly TimeSpan _timeoutFac;
        public bool IsInFacMode { get; private set; }
        protected override TimeSpan Timeout
        {
            get { return IsInFacMode ? _timeoutFac : _timeout; }
        }

        #region ctor

        protected ProcedureFacTimeoutBase(CommunicationHandlerBase communicationHandler, TerminalDeviceBase terminalDevice,
            int maxNumberOfDeviceConnectionAttempts, TimeSpan timeout, TimeSpan timeoutFac, bool isInFacMode)
            : base(communicationHandler, terminalDevice, maxNumberOfDeviceConnectionAttempts)
        {
            _timeoutFac = timeoutFac;
            _timeout = timeout;
            IsInFacMode = isInFacMode;

            // This handler is added after the one the base constructor added, so for the same
            // transaction ProcedureBase reacts first. Any command it starts synchronously from
            // there still reads the earlier Timeout.
            if (!IsInFacMode)
                communicationHandler.TransactionCompleted += communicationHandler_TransactionCompleted;

        }

        private void communicationHandler_TransactionCompleted(CommunicationHandlerBase communicationHandler, TransactionCompletedEventArgs args)
        {
            // Other frame types, other command codes and failed transactions leave the mode
            // unchanged.
            if (!(args.Request is Frame))
                return;
            var request = (Frame)args.Request;

            if (request.CommandField.CommandCode != Protocols.BT1.Commands.CommandCode.PsionCmdSaveReadRegT2) //wyjscie z serwisowego
                return;

            if (args.Status == TransactionStatus.CompletedSuccessfully)
            {
                IsInFacMode = true;
                communicationHandler.TransactionCompleted -= communicationHandler_TransactionCompleted;
            }
        }

        /// <summary>
        /// Unsubscribes while CommunicationHandler is still set, because base.Dispose clears it.
        /// </summary>
        public override void Dispose()
        {
            if (CommunicationHandler != null)
                CommunicationHandler.TransactionCompleted -= communicationHandler_TransactionCompleted;
            base.Dispose();
        }

        #endregion
    }
}
