using System;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.MiveTro.Data
{
    /// <summary>
    /// <see cref="Register.LowBatteryVoltageEvent" /> encoder and decoder.
    /// </summary>
    public class LowBatteryVoltageEventData : IRegister
    {
        /// <summary>
        /// Nine bytes: first occurrence at 0-2, last occurrence at 3-5, duration at 6-8. This
        /// record has no count byte, and the property order does not follow the wire order.
        /// </summary>
        int IRegister.DataLength => 9;

        Register IRegister.Register => Register.LowBatteryVoltageEvent;

        /// <summary>
        /// Duration.
        /// </summary>
        public uint Duration { get; }

        /// <summary>
        /// First occurrence of the event.
        /// </summary>
        public RtcClock3B FirstOccurrence { get; }

        /// <summary>
        /// Last occurrence of the event.
        /// </summary>
        public RtcClock3B LastOccurrence { get; }

        /// <summary>
        /// Creates new instance of the <see cref="LowBatteryVoltageEventData" />.
        /// </summary>
        /// <param name="firstOccurrence">First occurrence of the event.</param>
        /// <param name="lastOccurrence">Last occurrence of the event.</param>
        /// <param name="duration">Duration.</param>
        /// <exception cref="ArgumentNullException"><paramref name="firstOccurrence" /> or <paramref name="lastOccurrence" /> is null.</exception>
        public LowBatteryVoltageEventData(RtcClock3B firstOccurrence, RtcClock3B lastOccurrence, uint duration)
        {
            // Both timestamps are required here, so Encode can call them without null checks of
            // its own.
            if (firstOccurrence == null)
                throw new ArgumentNullException(nameof(firstOccurrence));
            if (lastOccurrence == null)
                throw new ArgumentNullException(nameof(lastOccurrence));

            FirstOccurrence = firstOccurrence;
            LastOccurrence = lastOccurrence;
            Duration = duration;
        }

        /// <summary>
        /// Decodes <see cref="Register.LowBatteryVoltageEvent" /> from given data.
        /// </summary>
        /// <param name="encodedData">Data to decode.</param>
        /// <param name="index">Decoding offset.</param>
        /// <returns>Decoded <see cref="LowBatteryVoltageEventData" /> value.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="encodedData" /> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="index" /> is out of range, or buffer is too small.</exception>
        public static LowBatteryVoltageEventData Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));
            // The nine-byte check also covers both three-byte timestamps.
            if (index < 0 || encodedData.Length < index + 9)
                throw new ArgumentException(nameof(index));

            var firstOccurrence = RtcClock3B.Decode(encodedData, index);
            // Each RtcClock3B takes three bytes, so the second one starts at offset 3.
            var lastOccurrence = RtcClock3B.Decode(encodedData, index + 3);
            // Duration follows right after the timestamps and spans three bytes, giving
            // 0..16,777,215.
            var duration = encodedData.ToUInt32(index + 6, 3, true);

            return new LowBatteryVoltageEventData(firstOccurrence, lastOccurrence, duration);
        }

        /// <summary>
        /// Encodes <see cref="Register.LowBatteryVoltageEvent" /> to given buffer.
        /// </summary>
        /// <param name="destination">Destination buffer where this key encoded data will be stored.</param>
        /// <param name="index">Encoding offset.</param>
        /// <exception cref="ArgumentNullException"><paramref name="destination" /> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="index" /> is out of range, or buffer is too small.</exception>
        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
                throw new ArgumentNullException(nameof(destination));
            if (index < 0 || destination.Length < index + 9)
                throw new ArgumentException(nameof(index));

            FirstOccurrence.Encode(destination, index);
            LastOccurrence.Encode(destination, index + 3);
            // Only three bytes are written, so a Duration above 16,777,215 cannot be represented
            // in this register.
            Duration.GetBytes(3, true, destination, index + 6);
        }
    }
}
