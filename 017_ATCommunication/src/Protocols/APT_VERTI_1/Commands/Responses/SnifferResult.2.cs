/*
 * Carries one sniffed wireless M-Bus frame together with its reception data. The status is at
 * index 0, a 32-bit timestamp at indexes 1 to 4, a 16-bit AFC value at 5 and 6, and a signed RSSI
 * byte at 7. The frame's encoded bytes start at index 9. Decoding builds a Frame from those bytes
 * and wraps everything in a SniffedFrame; encoding writes the same fields back.
 */
using AT.Communication.Protocols.APT_VERTI_1.Enums;
using AT.Communication.Protocols.APT_VERTI_1.Structs;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Responses
{
    /// <summary>
    /// APT Timestamp sniffer response
    /// </summary>
    public class SnifferResult : ResponseBase
    {
        /// <summary>
        /// ctor
        /// </summary>
        public SnifferResult() { }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="statusCode"></param>
        /// <param name="sniffedFrame"></param>
        public SnifferResult(StatusCodes statusCode, SniffedFrame sniffedFrame)
        {
            StatusCode = statusCode;
            SniffedFrame = sniffedFrame;

            Encode();
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="encodedData"></param>
        /// <exception cref="ArgumentNullException"><paramref name="encodedData"/> is <see langword="null"/></exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="encodedData"/> is invalid</exception>
        public SnifferResult(byte[] encodedData) : base(encodedData) { }

        public override CommandCodes Code => CommandCodes.SnifferResult;

        /// <summary>
        /// sniffed frame
        /// </summary>
        public SniffedFrame SniffedFrame { get; private set; }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) throw new ArgumentNullException(nameof(encodedData));
            if (encodedData.Length < 9) throw new ArgumentOutOfRangeException(nameof(encodedData));

            StatusCode = (StatusCodes)encodedData[0];
            var timestamp = encodedData.ToUInt32(1, 4, true);
            var afc = encodedData.ToInt16(5, true);
            var rssi = (sbyte)encodedData[7];

            // The frame length comes from Header.GetExpectedLength applied to the frame's first
            // byte at index 9. Only that many bytes are passed to Frame.
            var frameLength = Header.GetExpectedLength(encodedData[9], 2);
            var wmbusFrame = new Frame(encodedData.GetSubArray(9, frameLength), true);

            SniffedFrame = new SniffedFrame(
                timestamp,
                afc,
                rssi,
                wmbusFrame
            );
        }

        protected override byte[] OnEncode()
        {
            if (SniffedFrame.Frame == null) throw new InvalidOperationException($"{nameof(SniffedFrame.Frame)} is null");
            // The frame is encoded on demand when it has no EncodedData yet. If it still has none,
            // its recorded Exception becomes the inner exception.
            if (SniffedFrame.Frame.EncodedData == null) SniffedFrame.Frame.Encode();
            if (SniffedFrame.Frame.EncodedData == null) throw new InvalidOperationException($"{nameof(SniffedFrame.Frame)} has error", SniffedFrame.Frame.Exception);

            // The size is nine leading bytes plus the frame, so a 20-byte frame gives a 29-byte
            // payload. Index 8 is not written and stays zero.
            var payload = new byte[9 + SniffedFrame.Frame.EncodedData.Length];

            payload[0] = (byte)StatusCode;
            SniffedFrame.Timestamp.GetBytes(true, payload, 1);
            ((ushort)SniffedFrame.Afc).GetBytes(true, payload, 5);
            // RSSI is stored as the raw bits of the signed value, so -70 is written as 186.
            payload[7] = (byte)SniffedFrame.Rssi;
            SniffedFrame.Frame.EncodedData.CopyTo(payload, 9);


            return payload;
        }
    }
}
