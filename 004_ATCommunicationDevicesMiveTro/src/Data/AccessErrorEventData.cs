/*
 * Holds a device access-error event record and converts it to and from a fixed 7-byte block: two
 * three-byte clock values for the first and last occurrence, followed by a one-byte count. Decode
 * reads the fields at consecutive offsets and passes them to the constructor, which rejects
 * missing clock values. Encode writes the same layout back, so the two methods are inverses for
 * any index that leaves seven bytes of room.
 */
using System;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data
{
    public class AccessErrorEventData : IRegister
    {
        public byte Count { get; }
        public RtcClock3B FirstOccurrence { get; }
        public RtcClock3B LastOccurrence { get; }

        /// <summary>
        /// Must equal the span Decode reads and Encode writes; the offsets 0, 3 and 6 plus one
        /// final byte give 7.
        /// </summary>
        int IRegister.DataLength
        {
            get => 7;
        }

        Register IRegister.Register
        {
            get => Register.AccessErrorEvent;
        }

        public AccessErrorEventData(RtcClock3B firstOccurrence, RtcClock3B lastOccurrence, byte count)
        {
            if (firstOccurrence == null)
            {
                throw new ArgumentNullException(nameof(firstOccurrence));
            }

            if (lastOccurrence == null)
            {
                throw new ArgumentNullException(nameof(lastOccurrence));
            }

            this.FirstOccurrence = firstOccurrence;
            this.LastOccurrence = lastOccurrence;
            this.Count = count;
        }

        public static AccessErrorEventData Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException(nameof(encodedData));
            }

            // For a 10-byte buffer, index 3 passes (3 + 7 = 10) and index 4 is rejected.
            if (index < 0 || encodedData.Length < index + 7)
            {
                throw new ArgumentException(nameof(index));
            }

            var firstOccurrence = RtcClock3B.Decode(encodedData, index);
            var lastOccurrence = RtcClock3B.Decode(encodedData, index + 3);
            // Count sits after the two clock values, at offset 6 of the block.
            var count = encodedData[index + 6];

            return new AccessErrorEventData(firstOccurrence, lastOccurrence, count);
        }

        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
            {
                throw new ArgumentNullException(nameof(destination));
            }

            if (index < 0 || destination.Length < index + 7)
            {
                throw new ArgumentException(nameof(index));
            }

            this.FirstOccurrence.Encode(destination, index);
            this.LastOccurrence.Encode(destination, index + 3);
            destination[index + 6] = this.Count;
        }
    }
}
