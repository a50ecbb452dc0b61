/*
 * Adapts a CerisDongle device to the handler interface. Only Wmbus frames are sent, and they are
 * encoded first if needed. Device completions are forwarded as TransactionCompletedEventArgs.
 * Cancel and SetEncryptionKey do nothing, and the timeout passed to RunRequest is never applied to
 * the device.
 */
using System;
using AT.Communication.Devices.Wmbus.Converters.CerisDongle;
using AT.Communication.Procedures.Bases;
using AT.Communication.Protocols.Frames;
using AT.Communication.Protocols.Wmbus;

namespace AT.Communication.Procedures.Handlers
{
    public class CerisWmbusCommunicationHandler : CommunicationHandlerBase
    {
        #region Fields

        private Device _device;

        #endregion

        #region ctor

        public CerisWmbusCommunicationHandler( Device device )
        {
            if ( device == null )
                throw new ArgumentNullException( "device" );

            _device = device;
            _device.TransactionCompleted += OnDeviceTransactionCompleted;
        }

        #endregion

        #region Properties

        public override TimeSpan Timeout
        {
            get { return _device.Timeout; }
        }

        #endregion

        #region Public methods

        public override void Cancel()
        {
        }

        #endregion

        #region Public methods

        public override void Dispose()
        {
            _device.TransactionCompleted -= OnDeviceTransactionCompleted;
            _device = null;
        }

        public override void RunRequest( Communication.Devices.Wmbus.TerminalDeviceBase terminal, FrameBase frame, TimeSpan timeout )
        {
            // Some frames are dropped without sending and without raising TransactionCompleted
            // from here: a null frame, a frame whose encoding set HasError, or a frame that is not
            // a Wmbus Frame.
            if ( frame == null )
                return;

            // Encoding runs only while EncodedData is null, so an already encoded frame is sent as
            // it is.
            if ( frame.EncodedData == null )
                frame.Encode();

            if ( frame.HasError )  // Jeżeli enkodowanie wygenerowalo blad
                return;

            var wmbusFrame = frame as Frame;

            if ( wmbusFrame != null )
                _device.SendWmbusFrame( wmbusFrame );
        }

        public override void SetEncryptionKey( byte[] aesKey, TimeSpan timeout )
        {
        }

        #endregion

        #region Private methods

        private void OnDeviceTransactionCompleted( Communication.Devices.TransactionCompletedArgs<FrameBase> args )
        {
            OnTransactionCompleted( new TransactionCompletedEventArgs {
                Error = args.Error,
                Request = args.Request,
                Response = args.Response,
                Status = GetStatus( args )
            } );
        }

        /// <summary>
        /// Flags are checked in priority order: error beats cancel, and cancel beats timeout. With
        /// none set, the transaction counts as successful.
        /// </summary>
        private TransactionStatus GetStatus( Communication.Devices.TransactionCompletedArgs<FrameBase> args )
        {
            if ( args.HasError )
                return TransactionStatus.Error;

            if ( args.Canceled )
                return TransactionStatus.Aborted;

            if ( args.Timeout )
                return TransactionStatus.Timeout;

            return TransactionStatus.CompletedSuccessfully;
        }

        #endregion
    }
}
