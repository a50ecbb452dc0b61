/*
 * A reply carrying one radio frame captured by the sniffer, with its capture data. The layout is
 * the status at 0, a 4-byte timestamp at 1, a signed 16-bit AFC value at 5, a signed RSSI at 7,
 * and the wireless M-Bus frame from offset 9. Byte 8 is not read when decoding and stays zero when
 * encoding.
 */
using System;
using AT.Communication.Protocols.APT_VERTI_1.Enums;
using AT.Communication.Protocols.APT_VERTI_1.Structs;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Responses
{
    public class SnifferResult
        : ResponseBase
    {
        public override CommandCodes Code => CommandCodes.SnifferResult;

        public SniffedFrame SniffedFrame { get; private set; }

        public SnifferResult()
        { }

        public SnifferResult(StatusCodes statusCode, SniffedFrame sniffedFrame)
        {
            StatusCode = statusCode;
            SniffedFrame = sniffedFrame;
            Encode();
        }

        public SnifferResult(byte[] encodedData)
            : base(encodedData)
        { }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException(nameof(encodedData));
            }

            if (encodedData.Length < 9)
            {
                throw new ArgumentOutOfRangeException(nameof(encodedData));
            }

            StatusCode = (StatusCodes)encodedData[0];

            var timestamp = BitConverterExtension.ToUInt32(encodedData, 1, 4, true);
            var afc = BitConverterExtension.ToInt16(encodedData, 5, true);
            var rssi = (sbyte)encodedData[7];

            // The frame length is taken from the frame's first byte through
            // Header.GetExpectedLength, so any bytes after the frame are ignored.
            var frameLength = Header.GetExpectedLength(encodedData[9], 2);
            var frame = new Wmbus.Frame(encodedData.GetSubArray(9, frameLength), true);

            SniffedFrame = new SniffedFrame(timestamp, afc, rssi, frame);
        }


        protected override byte[] OnEncode()
        {
            if (SniffedFrame.Frame == null)
            {
                throw new InvalidOperationException("Frame is null");
            }

            if (SniffedFrame.Frame.EncodedData == null)
            {
                // A frame built in code may not be encoded yet, so it is encoded on demand before
                // its bytes are copied.
                SniffedFrame.Frame.Encode();
            }

            if (SniffedFrame.Frame.EncodedData == null)
            {
                // If the encoding is still missing, the frame's own encode failed, and its
                // Exception is passed on as the inner exception.
                throw new InvalidOperationException("Frame has error", SniffedFrame.Frame.Exception);
            }

            // The payload always includes the frame, whatever the status is.
            var encodedData = new byte[9 + SniffedFrame.Frame.EncodedData.Length];

            encodedData[0] = (byte)StatusCode;
            BitConverterExtension.GetBytes(SniffedFrame.Timestamp, true, encodedData, 1);
            // The cast keeps the bit pattern, so an AFC of −5 is written as 0xFFFB.
            BitConverterExtension.GetBytes((ushort)SniffedFrame.Afc, true, encodedData, 5);
            encodedData[7] = (byte)SniffedFrame.Rssi;

            SniffedFrame.Frame.EncodedData.CopyTo(encodedData, 9);

            return encodedData;
        }
    }
}
