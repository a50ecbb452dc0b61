/*
 * Forwards Wmbus frames to a Ceris dongle device and republishes the device's TransactionCompleted
 * event as TransactionCompletedEventArgs. RunRequest only sends the frame. The result arrives
 * later through the device event, where GetStatus picks a single status from the device flags.
 * Cancel and SetEncryptionKey do nothing.
 */
using System;
using AT.Communication.Devices;
using AT.Communication.Devices.Wmbus;
using AT.Communication.Devices.Wmbus.Converters.CerisDongle;
using AT.Communication.Procedures.Bases;
using AT.Communication.Protocols.Frames;
using AT.Communication.Protocols.Wmbus;

namespace AT.Communication.Procedures.Handlers
{
    public class CerisWmbusCommunicationHandler : CommunicationHandlerBase
    {
        #region Prop abd fields

        private  Device _device;

        #endregion Prop abd fields

        #region Constructor, Destructor

        public CerisWmbusCommunicationHandler(Device device)
        {
            if (device == null) throw new ArgumentNullException(nameof(device));

            _device = device;
            // Unsubscribed in Dispose, which also drops the device reference.
            _device.TransactionCompleted += OnDeviceTransactionCompleted;
        }

        #endregion Constructor, Destructor

        #region Public methods

        public override TimeSpan Timeout => _device.Timeout;

        public override void Cancel()
        {
        }

        public override void Dispose()
        {
            _device.TransactionCompleted -= OnDeviceTransactionCompleted;
            _device = null;
        }

        public override void RunRequest(TerminalDeviceBase terminal, FrameBase frame, TimeSpan timeout)
        {
            if (frame == null)return;
            // A frame is encoded only when it has no encoded bytes yet, so an already encoded
            // frame is sent unchanged.
            if (frame.EncodedData == null) frame.Encode();
            // Frames with encoding errors, or of another type, are dropped without a completion
            // event.
            if (frame.HasError) return;
            var wmbusFrame = frame as Frame;
            if (wmbusFrame != null)
                _device.SendWmbusFrame(wmbusFrame);
        }

        public override void SetEncryptionKey(byte[] aesKey, TimeSpan timeout)
        {
            
        }

        #endregion Public methods

        private void OnDeviceTransactionCompleted(TransactionCompletedArgs<FrameBase> args)
        {
            OnTransactionCompleted(new TransactionCompletedEventArgs()
            {
                Error = args.Error,
                Request = args.Request,
                Response = args.Response,
                Status = GetStatus(args)
            });
        }

        /// <summary>
        /// Flags are checked in priority order: an error wins over cancel, and cancel wins over
        /// timeout. With none set, the transaction counts as successful.
        /// </summary>
        private TransactionStatus GetStatus(TransactionCompletedArgs<FrameBase> args)
        {
            if (args.HasError)
                return TransactionStatus.Error;
            if (args.Canceled)
                return TransactionStatus.Aborted;
            if (args.Timeout)
                return TransactionStatus.Timeout;
            return TransactionStatus.CompletedSuccessfully;
        }
    }
}
