/*
 * Reports a device event as a fixed 13-byte payload. The status byte is at index 0, the event code
 * is a 16-bit value at indexes 1 and 2, and a 10-byte event value fills indexes 3 to 12. Encoding
 * and decoding use the same byte order flag for the event code.
 */
using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Enums;
using AT.Communication.Protocols.APT_VERTI_1.Enums;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Responses
{
    using Events = AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Enums.Events;
    /// <summary>
    /// APT Report event response
    /// </summary>
    public class ReportEvent : ResponseBase
    {
        /// <summary>
        /// Event code
        /// </summary>
        public Events EventCode { get; private set; }

        /// <summary>
        /// Event value
        /// </summary>
        public byte[] EventValue { get; private set; }

        /// <summary>
        /// ctor
        /// </summary>
        public ReportEvent() { }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="statusCode"></param>
        /// <param name="eventCode"></param>
        /// <param name="eventValue"></param>
        public ReportEvent(StatusCodes statusCode, Events eventCode, byte[] eventValue)
        {
            StatusCode = statusCode;
            EventCode = eventCode;
            EventValue = eventValue;

            Encode();
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="encodedData"></param>
        /// <exception cref="ArgumentNullException"><paramref name="encodedData"/> is <see langword="null"/></exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="encodedData"/> is invalid</exception>
        public ReportEvent(byte[] encodedData) : base(encodedData) { }

        public override CommandCodes Code => CommandCodes.ReportEvent;

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) throw new ArgumentNullException(nameof(encodedData));
            // Exactly 13 bytes are read. Shorter input is rejected, and any bytes past index 12
            // are ignored.
            if (encodedData.Length < 13) throw new ArgumentOutOfRangeException(nameof(encodedData));

            StatusCode = (StatusCodes)encodedData[0];
            EventCode = (Events)encodedData.ToUInt16(1, true);
            // The event value is always returned as 10 bytes, even if fewer were set before
            // encoding.
            EventValue = encodedData.GetSubArray(3, 10);
        }

        protected override byte[] OnEncode()
        {
            byte[] payload = new byte[13];

            payload[0] = (byte)StatusCode;
            ((ushort)EventCode).GetBytes(true, payload, 1);

            if (EventValue != null)
            {
                // A value longer than 10 bytes is cut to its first 10, and a shorter one leaves
                // the rest zero. For example, a 4-byte value fills indexes 3 to 6 and indexes 7 to
                // 12 stay 0. A null value leaves all ten bytes zero.
                Array.Copy(EventValue, 0, payload, 3, EventValue.Length < 10 ? EventValue.Length : 10);
            }


            return payload;
        }
    }
}
