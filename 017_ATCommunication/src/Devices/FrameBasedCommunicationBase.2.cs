/*
 * Turns raw bytes from a data source into typed frames and sends encoded request frames, raising
 * FrameReceived and FrameSent for each. Incoming chunks arrive through OnDataRecived and may be
 * appended to an accumulating buffer. They are then handed, with the current Request, to the
 * subclass's GetResponse, and a non-null result is published as a received frame. SendRequest
 * encodes Request, sends its bytes and then reports it as sent. OnDisposing clears the events, the
 * request and the buffer.
 */
using System;
using AT.Communication.Protocols.Frames;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices
{
    /// <summary>
    /// Implementuje właściwość ogólną dla zdarzenia komunikacji opartych o ramki
    /// </summary>
    /// <typeparam name="TFrame">Typ obsługiwanej ramki</typeparam>
    public abstract class FrameBasedCommunicationBase<TFrame> : CommunicationBase where TFrame : FrameBase
    {
        #region Prop abd fields

        /// <summary>
        /// Holds the received bytes collected when IsBufferingData is true. It starts empty and
        /// grows across calls, and in this class it is reset only on disposal.
        /// </summary>
        private byte[] _dataBuffor;

        public TFrame Request { get; private set; }

        /// <summary>
        /// Decides whether GetResponse sees all bytes received so far or only the latest chunk.
        /// </summary>
        protected abstract bool IsBufferingData { get; }

        public event FrameEventHandler FrameSent;
        public event FrameEventHandler FrameReceived;

        #endregion

        #region Constructor, Desctructor

        protected FrameBasedCommunicationBase(Prototypes.IDataSource dataSource, TFrame request) : base(dataSource)
        {
            if (dataSource == null)
                throw new ArgumentNullException(nameof(dataSource));
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            Request = request;
            _dataBuffor = ArrayExtension.Empty;
        }

        #endregion Constructor, Desctructor

        #region Event Hadlers

        protected override void OnDataRecived(byte[] dataReceived)
        {
            if (dataReceived == null)
                return;

            var request = Request;

            TFrame result;
            if (IsBufferingData)
            {
                // Appends the new chunk after the bytes already held. With 3 buffered bytes and a
                // 5-byte chunk, the buffer grows to 8 and the chunk lands at index 3, so
                // GetResponse sees all 8.
                var startIndex = _dataBuffor.Length;
                Array.Resize(ref _dataBuffor, _dataBuffor.Length + dataReceived.Length);
                dataReceived.CopyTo(_dataBuffor, startIndex);

                result = GetResponse(_dataBuffor, request);
            }
            else
            {
                result = GetResponse(dataReceived, request);
            }
            // A null result means no frame could be built from the bytes, so no event is raised.
            if (result == null)
                return;
            OnFrameReceived(result);
        }

        #endregion Event Hadlers

        #region Protected methods

        /// <summary>
        /// Returning null tells OnDataRecived that no frame is ready.
        /// </summary>
        protected abstract TFrame GetResponse(byte[] dataReceived, TFrame request);

        protected void OnFrameReceived(FrameBase frame)
        {
            FrameReceived?.Invoke(frame);
        }

        protected virtual void OnFrameSent(FrameBase frame)
        {
            FrameSent?.Invoke(frame);
        }

        protected virtual void SendRequest()
        {            
            var request = Request;
            if (request == null)
                throw new Exception("Request is empty");


            // Encoding runs first so that HasError and EncodedData reflect the current request; an
            // encoding error stops the send with an exception.
            request.Encode();
            if (request.HasError)
                throw new Exception("Request frame has error", Request.Exception);

            SendData(request.EncodedData);
            // FrameSent is raised only after SendData returns, so a send that throws reports
            // nothing.
            OnFrameSent(request);
        }

        protected override void OnDisposing()
        {
            base.OnDisposing();
            // Clears subscribers, the request and the buffered bytes after the base disposal has
            // run.
            FrameReceived = null;
            FrameSent = null;
            Request = null;
            _dataBuffor = ArrayExtension.Empty;
        }

        #endregion Protected methods
    }
}
