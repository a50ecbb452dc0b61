using System;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.MiveTro.Data
{
    /// <summary>
    /// <see cref="Register.MaxFlowEvent" /> encoder and decoder.
    /// </summary>
    public class MaxFlowEventData : IRegister
    {
        /// <summary>
        /// Eleven bytes: first occurrence at 0-2, last occurrence at 3-5, count at 6, a 24-bit
        /// volume at 7-9, and max flow at 10.
        /// </summary>
        int IRegister.DataLength => 11;

        Register IRegister.Register => Register.MaxFlowEvent;

        /// <summary>
        /// Count.
        /// </summary>
        public byte Count { get; }

        /// <summary>
        /// Total volume during max flow.
        /// </summary>
        public uint Volume { get; }

        /// <summary>
        /// Maximum flow value.
        /// </summary>
        public byte MaxFlow { get; }

        /// <summary>
        /// First occurrence of the event.
        /// </summary>
        public RtcClock3B FirstOccurrence { get; }

        /// <summary>
        /// Last occurrence of the event.
        /// </summary>
        public RtcClock3B LastOccurrence { get; }

        /// <summary>
        /// Creates new instance of the <see cref="MaxFlowEventData" />.
        /// </summary>
        /// <param name="firstOccurrence">First occurrence of the event.</param>
        /// <param name="lastOccurrence">Last occurrence of the event.</param>
        /// <param name="count">Count.</param>
        /// <param name="volume">Total volume during max flow.</param>
        /// <param name="maxFlow">Maximum flow value.</param>
        /// <exception cref="ArgumentNullException"><paramref name="firstOccurrence" /> or <paramref name="lastOccurrence" /> is null.</exception>
        public MaxFlowEventData(RtcClock3B firstOccurrence, RtcClock3B lastOccurrence, byte count, uint volume, byte maxFlow)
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
            Volume = volume;
            MaxFlow = maxFlow;
        }

        /// <summary>
        /// Decodes <see cref="Register.MaxFlowEvent" /> from given data.
        /// </summary>
        /// <param name="encodedData">Data to decode.</param>
        /// <param name="index">Decoding offset.</param>
        /// <returns>Decoded <see cref="MaxFlowEventData" /> value.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="encodedData" /> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="index" /> is out of range, or buffer is too small.</exception>
        public static MaxFlowEventData Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));
            // The eleven-byte check covers the trailing max-flow byte at offset 10 as well.
            if (index < 0 || encodedData.Length < index + 11)
                throw new ArgumentException(nameof(index));

            var firstOccurrence = RtcClock3B.Decode(encodedData, index);
            var lastOccurrence = RtcClock3B.Decode(encodedData, index + 3);
            var count = encodedData[index + 6];
            // Volume comes from three bytes only, so decoded values run 0..16,777,215.
            var volume = encodedData.ToUInt32(index + 7, 3, true);
            // Max flow is the last byte of the record and is read raw, 0..255.
            var maxFlow = encodedData[index + 10];

            return new MaxFlowEventData(firstOccurrence, lastOccurrence, count, volume, maxFlow);
        }

        /// <summary>
        /// Encodes <see cref="Register.MaxFlowEvent" /> to given buffer.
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
            // Only three bytes are written, so a Volume above 16,777,215 cannot be represented in
            // this register.
            Volume.GetBytes(3, true, destination, index + 7);
            destination[index + 10] = MaxFlow;
        }
    }
}
