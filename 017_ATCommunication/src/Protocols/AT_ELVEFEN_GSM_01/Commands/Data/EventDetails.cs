/*
 * Holds one event record, with its quantity and its first and last occurrence times, and converts
 * it to and from a 13-byte block. Byte 0 is the quantity, and bytes 1 to 6 and 7 to 12 hold the
 * two times in BCD through the Apt.Utils.Conversion helpers. Decode fills FirstOccurence and
 * LastOccurence, while the first constructor, Encode and ToString use FirstOccurrence and
 * LastOccurrence, so the two pairs of properties are not linked.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Data
{
    public class EventDetails
    {
        /// <summary>
        /// Gets the data.
        /// </summary>
        public byte[] Data { get; private set; }

        /// <summary>
        /// Gets the Number.
        /// </summary>
        public byte Number { get; private set; }

        /// <summary>
        /// Gets the FirstOccurence.
        /// </summary>
        public DateTime? FirstOccurence { get; private set; }

        /// <summary>
        /// Gets the LastOccurence.
        /// </summary>
        public DateTime? LastOccurence { get; private set; }

        /// <summary>
        /// Gets the Count.
        /// </summary>
        public byte Count { get; private set; }

        /// <summary>
        /// Gets the Quantity.
        /// </summary>
        public byte Quantity { get; set; }

        /// <summary>
        /// Gets the FirstOccurrence.
        /// </summary>
        public DateTime? FirstOccurrence { get; set; }

        /// <summary>
        /// Gets the LastOccurrence.
        /// </summary>
        public DateTime? LastOccurrence { get; set; }

        public EventDetails(byte number, byte quantity, DateTime firstOccurrence, DateTime lastOccurrence)
        {
            Number = number;
            Quantity = quantity;
            FirstOccurrence = firstOccurrence;
            LastOccurrence = lastOccurrence;
        }

        /// <summary>
        /// Keeps the raw block without parsing it, and Decode must be called to fill Quantity and
        /// the times. Number is not part of the block.
        /// </summary>
        public EventDetails(byte number, byte[] data)
        {
            Number = number;
            Data = data;
        }

        public void Decode()
        {
            Quantity = Data[0];
            // With a quantity of 0 the times are not read and stay null.
            if (Quantity > 0)
            {
                FirstOccurence = Data.BcdToDateTime(1);
                LastOccurence = Data.BcdToDateTime(7);
            }
        }

        public void Encode()
        {
            // A fresh zeroed block is built on each call, so a time left null, or a quantity of 0,
            // leaves its six bytes as zeros.
            Data = new byte[13];
            Data[0] = Quantity;
            if (Quantity > 0)
            {
                if (FirstOccurrence.HasValue) FirstOccurrence.Value.DateTimeToBcdBytes(Data, 1);
                if (LastOccurrence.HasValue) LastOccurrence.Value.DateTimeToBcdBytes(Data, 7);
            }
        }

        public override string ToString()
        {
            return string.Format("Number: {0,-30} Quantity: {1,-4} FirstOccurrence: {2} LastOccurrence: {3}", Number, Quantity, FirstOccurrence, LastOccurrence);
        }
    }
}
