/*
 * Variant of the AT_ELVEFEN_GSM_01 device that decodes incoming Net0 frames with its own
 * protocol's Frame type.
 */
using System;

using AT.Communication.Protocols.AT_ELVEFEN_GSM_01RS;
using AT.Prototypes;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01RS
{
    public class Device
        : AT_ELVEFEN_GSM_01.Device
    {
        public Device(IDataSource dataSource, TimeSpan transactionTimeout)
            : base(dataSource, transactionTimeout, "AT_ELVEFEN_GSM_01RS")
        {
        }

        protected override void OnNet0FrameReceived2(Protocols.Net0.Frame frame)
        {
            // The Net0 payload is parsed as an AT_ELVEFEN_GSM_01RS frame before it is passed to
            // the inherited Decode.
            var frameData = new Frame(frame.Data);
            Decode(frameData);
        }
    }
}
