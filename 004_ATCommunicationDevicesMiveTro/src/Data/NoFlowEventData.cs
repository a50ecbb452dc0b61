/*
 * Holds a no-flow event record and converts it to and from 10 bytes. The first and last occurrence
 * clocks fill bytes 0-5, the count sits in byte 6 and a three-byte duration fills bytes 7-9.
 * Decode builds the record in a single constructor call, so decoded records pass the same null
 * checks as records built directly.
 */
using System;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.MiveTro.Data
{
    public class NoFlowEventData : IRegister
    {
        int IRegister.DataLength => 10;

        Register IRegister.Register => Register.NoFlowEvent;

        public RtcClock3B FirstOccurrence { get; }

        public RtcClock3B LastOccurrence { get; }

        public byte Count { get; }

        public uint Duration { get; }

        public NoFlowEventData(RtcClock3B firstOccurrence, RtcClock3B lastOccurrence, byte count, uint duration)
        {
            // Encode dereferences both clocks, so a null clock is refused at construction.
            if (firstOccurrence == null)
                throw new ArgumentNullException(nameof(firstOccurrence));
            if (lastOccurrence == null)
                throw new ArgumentNullException(nameof(lastOccurrence));

            FirstOccurrence = firstOccurrence;
            LastOccurrence = lastOccurrence;
            Count = count;
            Duration = duration;
        }

        public static NoFlowEventData Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));
            if (index < 0 || encodedData.Length < index + 10)
                throw new ArgumentException(nameof(index));

            // Arguments are evaluated left to right, so the clocks are decoded before the count
            // and the duration; the offsets 0, 3, 6 and 7 match those in Encode.
            return new NoFlowEventData(RtcClock3B.Decode(encodedData, index), RtcClock3B.Decode(encodedData, index + 3),
                encodedData[index + 6], encodedData.ToUInt32(index + 7, 3, true));
        }

        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
                throw new ArgumentNullException(nameof(destination));
            if (index < 0 || destination.Length < index + 10)
                throw new ArgumentException(nameof(index));

            FirstOccurrence.Encode(destination, index);
            LastOccurrence.Encode(destination, index + 3);
            destination[index + 6] = Count;
            // Only three bytes hold the duration here, one fewer than in
            // MinimumTemperatureExceededEventData, which is why DataLength is 10.
            Duration.GetBytes(3, true, destination, index + 7);
        }
    }
}
