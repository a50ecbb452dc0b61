/*
 * Converts a 10-byte schedule bitmap to and from lists of hours, weekdays, days of month and
 * months. Bytes 0 to 2 hold 24 hour bits, byte 3 holds seven weekday bits with Monday as bit 0,
 * bytes 4 to 7 hold 31 day bits, and bytes 8 and 9 hold 12 month bits. Within each byte, bit 0
 * stands for the lowest value, and a set bit means that value is scheduled. Decode refills every
 * list, and Encode rebuilds all 10 bytes from the lists.
 */
using System;
using System.Collections.Generic;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data
{
    public class ScheduleAsynchronus
    {
		public List<byte> Hours;
		public List<DayOfWeek> DaysOfWeek;
		public List<byte> DaysOfMonth;
		public List<byte> Months;

        public ScheduleAsynchronus()
        {
            Hours = new List<byte>();
            DaysOfWeek = new List<DayOfWeek>();
            DaysOfMonth = new List<byte>();
            Months = new List<byte>();
        }

        private void DecodeDaysOfWeek(byte data)
        {
            // A new list replaces the old one instead of clearing it, so a reference taken earlier
            // keeps the previous days.
            DaysOfWeek = new List<DayOfWeek>();
            byte currentDay = 1;
            for (int d = 0; d < 7; d++)
            {
                // Bit 0 maps to Monday and bit 6 to Sunday. Bit 7 is never examined.
                if ((data & currentDay) > 0)
                {
                    DaysOfWeek.Add(GetDayOfWeek(currentDay));
                }

                currentDay <<= 1;
            }
        }

        /// <summary>
        /// Reads bitsCount bits starting at source[index], lowest bit first, and for each set bit
        /// adds the bit number plus delta. Example: with delta 1, a first byte of 0x05 adds 1 and
        /// 3.
        /// </summary>
        private void DecodeList(IList<byte> list, int delta, int bitsCount, byte[] source, int index)
        {
            list.Clear();
            for (int i = 0; i < bitsCount; )
            {
                int offset = i / 8;
                byte data = source[index + offset];

                // The inner loop also stops at bitsCount, so for the 31 day bits the top bit of
                // the fourth byte is ignored.
                for (int j = 0; (j < 8) && (i < bitsCount); j++, i++)
                {
                    int mask = 1 << j;
                    if ((data & mask) > 0)
                    {
                        list.Add((byte)( i+ delta));
                    }
                }
            }
        }

        /// <summary>
        /// Sets bit j of byte i when the list contains j + 8*i + delta. List values outside the
        /// bytes' range are dropped. Example: month 12 with delta 1 is 11, which lands in bit 3 of
        /// the second byte.
        /// </summary>
        private void EncodeList(IList<byte> list, int delta, int bytesCount, byte[] destination, int index)
        {
            // A null or empty list still zeroes its bytes.
            if (list == null || list.Count == 0)
            {
                for (int i = 0; i < bytesCount; i++)
                {
                    destination[index + i] = 0;
                }
                return;
            }

            for (int i = 0; i < bytesCount; i++)
            {
                destination[index +i ]  = 0;
                for (int j=0; j< 8; j++)
                {
                    byte value = (byte) ( j + (8 * i) + delta);
                    if (list.Contains(value))
                    {
                        destination[index + i ] |= (byte) (1 << j);
                    }    
                }
            }

        }

        /// <summary>
        /// ORs together the bits of every listed day, so a duplicate day sets the same bit again. A
        /// null or empty list gives 0.
        /// </summary>
        private byte EncodeGetDaysOfWeek()
        {
            int result = 0;
            if (DaysOfWeek == null || DaysOfWeek.Count == 0)
            {
                return (byte)result;
            }


            for (int i = 0; i < DaysOfWeek.Count; i++)
            {

                byte v = GetDayOfWeek(DaysOfWeek[i]);
                result |= v;
            }
            return (byte)result;
        }

        internal void Decode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException("encodedData");
            }

            // Ten bytes are required because the months occupy bytes 8 and 9. Any bytes beyond
            // that are ignored.
            if (encodedData.Length < 10)
            {
                throw new ArgumentOutOfRangeException("encodedData");
            }


            // With delta 1, bit 0 means day 1 for DaysOfMonth and month 1 for Months, while for
            // Hours bit 0 means hour 0.
            DecodeList(Hours, 0, 24, encodedData, 0);
            DecodeDaysOfWeek(encodedData[3]);
            DecodeList(DaysOfMonth, 1, 31, encodedData, 4);
            DecodeList(Months, 1, 12, encodedData, 8);
            
        }

        internal byte[] Encode()
        {

            var result = new byte[10];

            EncodeList(Hours, 0, 3, result, 0);
            result[3] = EncodeGetDaysOfWeek();
            EncodeList(DaysOfMonth, 1, 4, result, 4);
            EncodeList(Months, 1, 2, result, 8);

            return result;
        }

        /// <summary>
        /// Accepts only a single set bit from 1 to 64. Any other value, including several combined
        /// bits, throws.
        /// </summary>
        private DayOfWeek GetDayOfWeek(byte dayOfWeek)
        {
            switch (dayOfWeek)
            {
                case 1:
                    return DayOfWeek.Monday;
                    
                case 2:
                    return DayOfWeek.Tuesday;

                case 4:
                    return DayOfWeek.Wednesday;
                    
                case 8:
                    return DayOfWeek.Thursday;
                    
                case 16:
                    return DayOfWeek.Friday;
                    
                case 32:
                    return DayOfWeek.Saturday;
                    
                case 64:
                    return DayOfWeek.Sunday;
                    
            }
            throw new ArgumentOutOfRangeException("dayOfWeek");

        }

        /// <summary>
        /// Inverse of the byte mapping above. Monday is 1 and Sunday is 64, unlike the DayOfWeek
        /// enum, where Sunday is 0.
        /// </summary>
        private byte GetDayOfWeek(DayOfWeek dayOfWeek)
        {
            switch (dayOfWeek)
            {
                case DayOfWeek.Monday:
                    return 1;

                case DayOfWeek.Tuesday:
                    return 2;

                case DayOfWeek.Wednesday:
                    return 4;

                case DayOfWeek.Thursday:
                    return 8;

                case DayOfWeek.Friday:
                    return 16;

                case DayOfWeek.Saturday:
                    return 32;

                case DayOfWeek.Sunday:
                    return 64;

            }
            throw new ArgumentOutOfRangeException("dayOfWeek");

            
        }
    }
}
