using System;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.MiveTro.Data
{
    /// <summary>
    /// <see cref="Register.LegalizationRequiredEvent" /> encoder and decoder.
    /// </summary>
    public class LegalizationRequiredEventData : IRegister
    {
        /// <summary>
        /// Ten bytes: first occurrence at 0-2, last occurrence at 3-5, count at 6, and a 24-bit
        /// duration at 7-9.
        /// </summary>
        int IRegister.DataLength => 10;

        Register IRegister.Register => Register.LegalizationRequiredEvent;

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
        /// Creates new instance of the <see cref="LegalizationRequiredEventData" />.
        /// </summary>
        /// <param name="firstOccurrence">First occurrence of the event.</param>
        /// <param name="lastOccurrence">Last occurrence of the event.</param>
        /// <param name="count">Count.</param>
        /// <param name="duration">Duration.</param>
        /// <exception cref="ArgumentNullException"><paramref name="firstOccurrence" /> or <paramref name="lastOccurrence" /> is null.</exception>
        public LegalizationRequiredEventData(RtcClock3B firstOccurrence, RtcClock3B lastOccurrence, byte count, uint duration)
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
        /// Decodes <see cref="Register.LegalizationRequiredEvent" /> from given data.
        /// </summary>
        /// <param name="encodedData">Data to decode.</param>
        /// <param name="index">Decoding offset.</param>
        /// <returns>Decoded <see cref="LegalizationRequiredEventData" /> value.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="encodedData" /> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="index" /> is out of range, or buffer is too small.</exception>
        public static LegalizationRequiredEventData Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));
            // The ten-byte check also covers both three-byte timestamps, so no separate bound is
            // needed for them.
            if (index < 0 || encodedData.Length < index + 10)
                throw new ArgumentException(nameof(index));

            var firstOccurrence = RtcClock3B.Decode(encodedData, index);
            // Each RtcClock3B occupies three bytes, which is why the second one starts at offset
            // 3.
            var lastOccurrence = RtcClock3B.Decode(encodedData, index + 3);
            var count = encodedData[index + 6];
            // Duration comes from three bytes only, so decoded values run 0..16,777,215.
            var duration = encodedData.ToUInt32(index + 7, 3, true);

            return new LegalizationRequiredEventData(firstOccurrence, lastOccurrence, count, duration);
        }

        /// <summary>
        /// Encodes <see cref="Register.LegalizationRequiredEvent" /> to given buffer.
        /// </summary>
        /// <param name="destination">Destination buffer where this key encoded data will be stored.</param>
        /// <param name="index">Encoding offset.</param>
        /// <exception cref="ArgumentNullException"><paramref name="destination" /> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="index" /> is out of range, or buffer is too small.</exception>
        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
                throw new ArgumentNullException(nameof(destination));
            if (index < 0 || destination.Length < index + 10)
                throw new ArgumentException(nameof(index));

            FirstOccurrence.Encode(destination, index);
            LastOccurrence.Encode(destination, index + 3);
            destination[index + 6] = Count;
            // Only three bytes are written, so a Duration above 16,777,215 (0xFFFFFF) cannot be
            // represented in this register.
            Duration.GetBytes(3, true, destination, index + 7);
        }
    }
}
