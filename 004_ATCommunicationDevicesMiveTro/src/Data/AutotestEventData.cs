/*
 * Records an autotest event as a 17-byte block: first and last occurrence clocks of three bytes
 * each, a one-byte count, two four-byte integers named LR and Cfsr, then one byte each for Ifq and
 * Crc. Decode reads the fields in offset order and hands them to the constructor, which rejects
 * null clock values. Encode writes them back at the same offsets. The integer fields use
 * BitConverterExtension with the same flag in both directions, so a decoded block encodes to the
 * same bytes.
 */
using System;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.MiveTro.Data
{
    public class AutotestEventData : IRegister
    {
        public RtcClock3B FirstOccurrence { get; }
        public RtcClock3B LastOccurrence { get; }
        public byte Count { get; }
        public int LR { get; }
        public int Cfsr { get; }
        public byte Ifq { get; }
        public byte Crc { get; }

        /// <summary>
        /// 3 + 3 + 1 + 4 + 4 + 1 + 1 = 17.
        /// </summary>
        int IRegister.DataLength => 17;

        Register IRegister.Register => Register.AutotestEvent;

        public AutotestEventData(RtcClock3B firstOccurrence, RtcClock3B lastOccurrence, byte count, int lr, int cfsr, byte ifq, byte crc)
        {
            // The null-coalescing throw checks and assigns in one step; a null clock aborts
            // construction, so no instance is ever returned without both clocks.
            this.FirstOccurrence = firstOccurrence ?? throw new ArgumentNullException(nameof(firstOccurrence));
            this.LastOccurrence = lastOccurrence ?? throw new ArgumentNullException(nameof(lastOccurrence));
            this.Count = count;
            this.LR = lr;
            this.Cfsr = cfsr;
            this.Ifq = ifq;
            this.Crc = crc;
        }

        public static AutotestEventData Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException(nameof(encodedData));
            }

            if (index < 0 || encodedData.Length < index + 17)
            {
                throw new ArgumentException(nameof(index));
            }

            var firstOccurrence = RtcClock3B.Decode(encodedData, index);
            var lastOccurrence = RtcClock3B.Decode(encodedData, index + 3);
            var count = encodedData[index + 6];
            // The two four-byte integers sit at offsets 7 to 10 and 11 to 14, directly after the
            // count.
            var lr = BitConverterExtension.ToInt32(encodedData, index + 7, true);
            var cfsr = BitConverterExtension.ToInt32(encodedData, index + 11, true);
            var ifq = encodedData[index + 15];
            // Crc is stored and written back as a plain byte; nothing here computes or verifies
            // it.
            var crc = encodedData[index + 16];

            return new AutotestEventData(firstOccurrence, lastOccurrence, count, lr, cfsr, ifq, crc);
        }

        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
            {
                throw new ArgumentNullException(nameof(destination));
            }

            if (index < 0 || destination.Length < index + 17)
            {
                throw new ArgumentException(nameof(index));
            }

            this.FirstOccurrence.Encode(destination, index);
            this.LastOccurrence.Encode(destination, index + 3);
            destination[index + 6] = this.Count;
            BitConverterExtension.GetBytes(this.LR, true, destination, index + 7);
            BitConverterExtension.GetBytes(this.Cfsr, true, destination, index + 11);
            destination[index + 15] = this.Ifq;
            destination[index + 16] = this.Crc;
        }
    }
}
