/*
 * Holds one minimum-flow event record and converts it to and from an 11-byte block. The first and
 * last occurrence clocks sit in bytes 0-5, the count in byte 6, a three-byte volume in bytes 7-9
 * and the minimum flow in byte 10. Decode and Encode use the same offsets, so a record read by one
 * is laid out the same by the other, and IRegister links the type to Register.MinFlowEvent.
 */
using System;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.MiveTro.Data
{
    public class MinFlowEventData : IRegister
    {
        /// <summary>
        /// Must stay equal to the 11 bytes that Decode and Encode check for and use.
        /// </summary>
        int IRegister.DataLength => 11;

        Register IRegister.Register => Register.MinFlowEvent;

        public byte Count { get; }

        public uint Volume { get; }

        public byte MinFlow { get; }

        public RtcClock3B FirstOccurrence { get; }

        public RtcClock3B LastOccurrence { get; }

        public MinFlowEventData(RtcClock3B firstOccurrence, RtcClock3B lastOccurrence, byte count, uint volume, byte minFlow)
        {
            // Encode calls Encode on both clocks, so a null clock is refused here rather than
            // failing during a later write.
            if (firstOccurrence == null)
                throw new ArgumentNullException(nameof(firstOccurrence));
            if (lastOccurrence == null)
                throw new ArgumentNullException(nameof(lastOccurrence));

            FirstOccurrence = firstOccurrence;
            LastOccurrence = lastOccurrence;
            Count = count;
            Volume = volume;
            MinFlow = minFlow;
        }

        public static MinFlowEventData Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));
            // The whole 11-byte span is checked before any byte is read, so a short array throws
            // instead of giving a partly decoded record.
            if (index < 0 || encodedData.Length < index + 11)
                throw new ArgumentException(nameof(index));

            var firstOccurrence = RtcClock3B.Decode(encodedData, index);
            var lastOccurrence = RtcClock3B.Decode(encodedData, index + 3);
            var count = encodedData[index + 6];
            // Volume is read as three bytes with the same width and flag that Encode passes to
            // GetBytes; change both together if the layout changes.
            var volume = encodedData.ToUInt32(index + 7, 3, true);
            var minFlow = encodedData[index + 10];

            return new MinFlowEventData(firstOccurrence, lastOccurrence, count, volume, minFlow);
        }

        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
                throw new ArgumentNullException(nameof(destination));
            if (index < 0 || destination.Length < index + 11)
                throw new ArgumentException(nameof(index));

            FirstOccurrence.Encode(destination, index);
            LastOccurrence.Encode(destination, index + 3);
            destination[index + 6] = Count;
            Volume.GetBytes(3, true, destination, index + 7);
            destination[index + 10] = MinFlow;
        }
    }
}
