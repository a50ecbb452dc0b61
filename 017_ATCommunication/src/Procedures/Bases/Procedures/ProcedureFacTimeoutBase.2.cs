/*
 * Procedure whose per-request timeout switches from the normal value to the FAC value once the
 * device is in FAC mode. When created outside FAC mode it listens to the handler's transactions,
 * and the first successfully completed BT1 request with command code PsionCmdSaveReadRegT2 sets
 * IsInFacMode and ends the listening. From then on Timeout returns timeoutFac for every later
 * request and rerun.
 */
using System;
using AT.Communication.Devices.Wmbus;
using AT.Communication.Protocols.BT1;
using AT.Communication.Protocols.BT1.Commands;

namespace AT.Communication.Procedures.Bases.Procedures
{
    public abstract class ProcedureFacTimeoutBase : ProcedureBase
    {
        readonly TimeSpan _timeout;

        readonly TimeSpan _timeoutFac;

        protected ProcedureFacTimeoutBase(CommunicationHandlerBase communicationHandler, TerminalDeviceBase terminalDevice, int maxNumberOfDeviceConnectionAttempts, TimeSpan timeout, TimeSpan timeoutFac, bool isInFacMode)
        :base(communicationHandler, terminalDevice, maxNumberOfDeviceConnectionAttempts)
        {
            _timeoutFac = timeoutFac;
            _timeout = timeout;
            this.IsInFacMode = isInFacMode;

            if (!IsInFacMode)
            {
                // Registered after the base constructor's handler, so on each transaction this
                // handler runs after the base class has handled it.
                communicationHandler.TransactionCompleted += communicationHandler_TransactionCompleted;
            }
        }

        public bool IsInFacMode { get; private set; }

        protected override TimeSpan Timeout
        {
            get 
            {
                return IsInFacMode ? _timeoutFac : _timeout;
            }
        }

        void communicationHandler_TransactionCompleted(CommunicationHandlerBase communicationHandler, TransactionCompletedEventArgs args)
        {
            // Frame here is the BT1 frame type; requests of other protocols are ignored.
            if (!(args.Request is Frame))
            {
                return;
            }

            if (((Frame)args.Request).CommandField.CommandCode != CommandCode.PsionCmdSaveReadRegT2)
            {
                return;
            }

            // Status reads Error when an exception is attached, so such a transaction leaves FAC
            // mode unchanged.
            if (args.Status == TransactionStatus.CompletedSuccessfully)
            {
                this.IsInFacMode = true;
                communicationHandler.TransactionCompleted -= communicationHandler_TransactionCompleted;
            }
        }

        public override void Dispose()
        {
            // Unsubscribes before base.Dispose, which sets CommunicationHandler to null.
            if (CommunicationHandler != null)
            {
                CommunicationHandler.TransactionCompleted -= communicationHandler_TransactionCompleted;
            }
            base.Dispose();
        }
    }
}
