using System;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.MiveTro.Data
{
    /// <summary>
    /// <see cref="Register.MaximumTemperatureExceededEvent" /> encoder and decoder.
    /// </summary>
    public class MaximumTemperatureExceededEventData : IRegister
    {
        /// <summary>
        /// Eleven bytes: first occurrence at 0-2, last occurrence at 3-5, count at 6, and a 32-bit
        /// duration at 7-10. The other event records use a three-byte duration.
        /// </summary>
        int IRegister.DataLength => 11;

        Register IRegister.Register => Register.MaximumTemperatureExceededEvent;

        /// <summary>
        /// First occurrence of the event.
        /// </summary>
        public RtcClock3B FirstOccurrence { get; }

        /// <summary>
        /// Last occurrence of the event.
        /// </summary>
        public RtcClock3B LastOccurrence { get; }

        /// <summary>
        /// Count.
        /// </summary>
        public byte Count { get; }

        /// <summary>
        /// Duration.
        /// </summary>
        public uint Duration { get; }

        /// <summary>
        /// Creates new instance of the <see cref="MaximumTemperatureExceededEventData" />.
        /// </summary>
        /// <param name="firstOccurrence">First occurrence of the event.</param>
        /// <param name="lastOccurrence">Last occurrence of the event.</param>
        /// <param name="count">Count.</param>
        /// <param name="duration">Duration.</param>
        /// <exception cref="ArgumentNullException"><paramref name="firstOccurrence" /> or <paramref name="lastOccurrence" /> is null.</exception>
        public MaximumTemperatureExceededEventData(RtcClock3B firstOccurrence, RtcClock3B lastOccurrence, byte count, uint duration)
        {
            // Both timestamps are required here, so Encode can call them without null checks of
            // its own.
            if (firstOccurrence == null)
                throw new ArgumentNullException(nameof(firstOccurrence));
            if (lastOccurrence == null)
                throw new ArgumentNullException(nameof(lastOccurrence));

            FirstOccurrence = firstOccurrence;
            LastOccurrence = lastOccurrence;
            Count = count;
            Duration = duration;
        }

        /// <summary>
        /// Decodes <see cref="Register.MaximumTemperatureExceededEvent" /> from given data.
        /// </summary>
        /// <param name="encodedData">Data to decode.</param>
        /// <param name="index">Decoding offset.</param>
        /// <returns>Decoded <see cref="MaximumTemperatureExceededEventData" /> value.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="encodedData" /> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="index" /> is out of range, or buffer is too small.</exception>
        public static MaximumTemperatureExceededEventData Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));
            // The eleven-byte check covers the fourth duration byte at offset 10.
            if (index < 0 || encodedData.Length < index + 11)
                throw new ArgumentException(nameof(index));

            var firstOccurrence = RtcClock3B.Decode(encodedData, index);
            // Each RtcClock3B occupies three bytes, which is why the second one starts at offset
            // 3.
            var lastOccurrence = RtcClock3B.Decode(encodedData, index + 3);
            var count = encodedData[index + 6];
            // Four bytes are read here, not three, so the full uint range of Duration is carried.
            var duration = encodedData.ToUInt32(index + 7, 4, true);

            return new MaximumTemperatureExceededEventData(firstOccurrence, lastOccurrence, count, duration);
        }

        /// <summary>
        /// Encodes <see cref="Register.MaximumTemperatureExceededEvent" /> to given buffer.
        /// </summary>
        /// <param name="destination">Destination buffer where this key encoded data will be stored.</param>
        /// <param name="index">Encoding offset.</param>
        /// <exception cref="ArgumentNullException"><paramref name="destination" /> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="index" /> is out of range, or buffer is too small.</exception>
        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
                throw new ArgumentNullException(nameof(destination));
            if (index < 0 || destination.Length < index + 11)
                throw new ArgumentException(nameof(index));

            FirstOccurrence.Encode(destination, index);
            LastOccurrence.Encode(destination, index + 3);
            destination[index + 6] = Count;
            // Four bytes are written to match Decode. Writing three here would leave offset 10
            // stale and shift the decoded duration.
            Duration.GetBytes(4, true, destination, index + 7);
        }
    }
}
