/*
 * Adds frame handling on top of CommunicationBase. SendRequest encodes and sends a fixed request
 * frame, and incoming bytes go to the subclass's GetResponse, which returns a decoded frame or
 * null. Through IsBufferingData, subclasses choose whether GetResponse sees each chunk alone or
 * every byte received so far. FrameSent and FrameReceived report frames going out and coming back,
 * and disposal drops the handlers, the request and the buffered bytes.
 */
using System;
using AT.Communication.Protocols.Frames;
using AT.Prototypes;

namespace AT.Communication.Devices
{
    public abstract class FrameBasedCommunicationBase<TFrame> : CommunicationBase
        where TFrame : FrameBase
    {
        private byte[] _dataBuffor;

        protected abstract TFrame GetResponse(byte[] dataReceived, TFrame request);

        protected abstract bool IsBufferingData { get; }

        public event FrameEventHandler FrameSent;

        public event FrameEventHandler FrameReceived;

        protected void OnFrameReceived(FrameBase frame)
        {
            // Copying the delegate first means an unsubscribe on another thread between the check
            // and the call cannot leave a null to invoke.
            var handler = FrameReceived;
            if (handler != null)
            {
                handler(frame);
            }
        }

        protected virtual void OnFrameSent(FrameBase frame)
        {
            var handler = FrameSent;
            if (handler != null)
            {
                handler(frame);
            }
        }

        protected FrameBasedCommunicationBase(IDataSource dataSource, TFrame request)
            : base(dataSource)
        {
            if (dataSource == null)
            {
                throw new ArgumentNullException("dataSource");
            }

            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            Request = request;
            _dataBuffor = Conversion.ArrayExtension.Empty;
        }

        protected override void OnDataRecived(byte[] dataReceived)
        {
            if (dataReceived == null)
            {
                return;
            }

            TFrame request = Request;
            TFrame frame;
            if (IsBufferingData)
            {
                // Chunks are appended, so if 3 and then 5 bytes arrive, GetResponse sees 3 bytes
                // on the first call and all 8 on the second.
                int offset = _dataBuffor.Length;
                Array.Resize(ref _dataBuffor, _dataBuffor.Length + dataReceived.Length);
                dataReceived.CopyTo(_dataBuffor, offset);

                frame = GetResponse(_dataBuffor, request);
            }
            else
            {
                frame = GetResponse(dataReceived, request);
            }

            // FrameReceived fires only for non-null frames; a null result ends handling silently.
            if (frame == null)
            {
                return;
            }

            OnFrameReceived(frame);
        }

        public TFrame Request { get; private set; }

        protected virtual void SendRequest()
        {
            TFrame request = Request;
            if (request == null)
            {
                throw new Exception("Request is empty");
            }

            request.Encode();

            if (request.HasError)
            {
                throw new Exception("Request frame has error", Request.Exception);
            }

            // FrameSent fires only after SendData returns, so a send that throws raises no event.
            SendData(request.EncodedData);
            OnFrameSent(request);
        }

        protected override void OnDisposing()
        {
            base.OnDisposing();

            FrameReceived = null;
            FrameSent = null;
            Request = default(TFrame);
            _dataBuffor = Conversion.ArrayExtension.Empty;
        }
    }
}
