/*
 * Packs Date into four bytes: the minute alone, then the hour with Aeg in bits 5-6 and
 * IsSummerTime in bit 7, then day and month, each topped by part of a seven-bit year.
 */
using System;
using AT.Communication.Devices.MiveTro.Registers;

namespace AT.Communication.Devices.MiveTro.Data.Memory
{
    public abstract partial class MemoryDateBase
    {
        /// <summary>
        /// Packs the date in the four-byte layout Decode reads.
        /// </summary>
        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
                throw new ArgumentNullException(nameof(destination));
            if (index < 0 || destination.Length < index + 4)
                throw new ArgumentException(nameof(index));

            // The year is kept as an offset from 2000, so 2000 to 2127 fit in seven bits; for 2023
            // the value 23 (0b0010111) puts 0b111 in byte 2 bits 5-7 and 0b0010 in byte 3 bits
            // 4-7.
            var year = Date.Year - 2000;
            destination[index] = (byte)(Date.Minute & 0b_11_1111);
            destination[index + 1] = (byte)((Date.Hour & 0b_1_1111) | ((Aeg & 0b_11) << 5) | (IsSummerTime ? 0b_1000_0000 : 0));
            destination[index + 2] = (byte)((Date.Day & 0b_1_1111) | ((year & 0b_0111) << 5));
            destination[index + 3] = (byte)((Date.Month & 0b_1111) | ((year & 0b_0111_1000) << 1));
        }
    }
}
