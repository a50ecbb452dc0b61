/*
 * Converts a schedule between four value lists and a fixed 10-byte bitmap, least significant bit
 * first: bytes 0-2 hold hours 0-23, byte 3 holds weekdays Monday to Sunday in bits 0-6, bytes 4-7
 * hold days 1-31 and bytes 8-9 hold months 1-12. Decode fills the lists from the bitmap and Encode
 * rebuilds it. DecodeList and EncodeList handle the three numeric ranges, and the two GetDayOfWeek
 * overloads translate weekday bits.
 */
using System;
using System.Collections.Generic;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    public class Schedule
    {
        public List<byte> Hours;

        public List<DayOfWeek> DaysOfWeek;

        /// <summary>
        /// Day numbers sit one below their value as bit indexes, so day 1 is bit 0 of byte 4.
        /// </summary>
        public List<byte> DaysOfMonth;

        public List<byte> Months;

        public Schedule()
        {
            this.Hours = new List<byte>();
            this.DaysOfWeek = new List<DayOfWeek>();
            this.DaysOfMonth = new List<byte>();
            this.Months = new List<byte>();
        }

        /// <summary>
        /// Builds a new list instead of clearing the old one. Only bits 0-6 are tested, so bit 7 of
        /// the weekday byte is ignored.
        /// </summary>
        private void DecodeDaysOfWeek(byte data)
        {
            this.DaysOfWeek = new List<DayOfWeek>();

            byte mask = 0x01; // zaczynamy od LSB
            for (int i = 0; i < 7; i++)
            {
                if ((data & mask) > 0)
                {
                    this.DaysOfWeek.Add(GetDayOfWeek(mask));
                }

                mask <<= 1;
            }
        }

        /// <summary>
        /// Adds bitIndex + delta for each set bit among the first bitsCount bits read from
        /// source[index] onward. For Months (delta 1, 12 bits), bytes 0x05 and 0x01 give months 1,
        /// 3 and 9.
        /// </summary>
        private void DecodeList(IList<byte> list, int delta, int bitsCount, byte[] source, int index)
        {
            list.Clear();

            int bitIndex = 0;
            while (bitIndex < bitsCount)
            {
                int byteIndex = bitIndex/8;
                byte octet = source[index + byteIndex];

                for (int bitInByteIndex = 0; bitInByteIndex < 8 && (bitIndex < bitsCount); bitInByteIndex++, bitIndex++)
                {
                    int mask = 0x01 << bitInByteIndex;
                    if ((octet & mask) > 0)
                    {
                        list.Add((byte)(bitIndex + delta));
                    }
                }
            }
        }

        /// <summary>
        /// Sets bit k of byte b when the list holds 8*b + k + delta. Values below delta or past the
        /// covered bits are dropped, and duplicates are harmless. A null or empty list zeroes the
        /// whole range.
        /// </summary>
        private void EncodeList(IList<byte> list, int delta, int bytesCount, byte[] destination, int index)
        {
            if ((list == null) || (list.Count == 0))
            {
                for (int byteIndex = 0; byteIndex < bytesCount; byteIndex++)
                {
                    destination[index + byteIndex] = 0;
                }

                return;
            }

            for (int byteIndex = 0; byteIndex < bytesCount; byteIndex++)
            {
                destination[index + byteIndex] = 0;

                for (int bitInByteIndex = 0; bitInByteIndex < 8; bitInByteIndex++)
                {
                    int overallBitIndex = bitInByteIndex + (8*byteIndex) + delta;
                    if (list.Contains((byte) overallBitIndex))
                    {
                        destination[index + byteIndex] |= (byte) (1 << bitInByteIndex);
                    }
                }
            }
        }

        /// <summary>
        /// ORs each listed day's bit into one byte, so a null or empty list gives 0.
        /// </summary>
        private byte EncodeGetDaysOfWeek()
        {
            int temporary = 0;
            if ((DaysOfWeek == null) || (DaysOfWeek.Count == 0))
            {
                return (byte) temporary;
            }

            for (int i = 0; i < DaysOfWeek.Count; i++)
            {
                byte mask = GetDayOfWeek(DaysOfWeek[i]);
                temporary |= mask;
            }

            return (byte) temporary;
        }

        /// <summary>
        /// Needs at least 10 bytes and ignores any extra. The three numeric lists are cleared and
        /// refilled in place.
        /// </summary>
        internal void Decode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException("encodedData");
            }

            if (encodedData.Length < 10)
            {
                throw new ArgumentOutOfRangeException("encodedData");
            }

            this.DecodeList(Hours, 0, 24, encodedData, 0);
            this.DecodeDaysOfWeek(encodedData[3]);
            this.DecodeList(DaysOfMonth, 1, 31, encodedData, 4);
            this.DecodeList(Months, 1, 12, encodedData, 8);
        }

        /// <summary>
        /// Ranges with no listed values stay zero in the new buffer.
        /// </summary>
        internal byte[] Encode()
        {
            var buffer = new byte[10];
            EncodeList(Hours, 0, 3, buffer, 0);
            buffer[3] = EncodeGetDaysOfWeek();
            EncodeList(DaysOfMonth, 1, 4, buffer, 4);
            EncodeList(Months, 1, 2, buffer, 8);

            return buffer;
        }

        /// <summary>
        /// Accepts single-bit masks only. Sunday is bit 6 and is mapped by name rather than by its
        /// DayOfWeek value 0, so a combined mask such as 0x03 throws.
        /// </summary>
        private DayOfWeek GetDayOfWeek(byte dayOfWeek)
        {
            switch (dayOfWeek)
            {
                case 0x01:
                    return DayOfWeek.Monday;
                case 0x02:
                    return DayOfWeek.Tuesday;
                case 0x04:
                    return DayOfWeek.Wednesday;
                case 0x08:
                    return DayOfWeek.Thursday;
                case 0x10:
                    return DayOfWeek.Friday;
                case 0x20:
                    return DayOfWeek.Saturday;
                case 0x40:
                    return DayOfWeek.Sunday;
                default:
                    throw new ArgumentOutOfRangeException("dayOfWeek");
            }
        }

        private byte GetDayOfWeek(DayOfWeek dayOfWeek)
        {
            switch (dayOfWeek)
            {
                case DayOfWeek.Monday:
                    return 0x01;
                case DayOfWeek.Tuesday:
                    return 0x02;
                case DayOfWeek.Wednesday:
                    return 0x04;
                case DayOfWeek.Thursday:
                    return 0x08;
                case DayOfWeek.Friday:
                    return 0x10;
                case DayOfWeek.Saturday:
                    return 0x20;
                case DayOfWeek.Sunday:
                    return 0x40;
                default:
                    throw new ArgumentOutOfRangeException("dayOfWeek");
            }
        }
    }
}
