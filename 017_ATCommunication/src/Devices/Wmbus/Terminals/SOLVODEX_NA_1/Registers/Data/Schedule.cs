/*
 * Holds a schedule as four sets (hours, weekdays, days of month, months) and converts it to and
 * from a 10-byte bit mask. Bytes 0–2 carry hours 0–23. Byte 3 carries weekdays, with bit 0 for
 * Monday up to bit 6 for Sunday. Bytes 4–7 carry days 1–31 and bytes 8–9 carry months 1–12. Each
 * value is one bit, least significant first.
 */
using System;
using System.Collections.Generic;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    public class Schedule
    {
        public List<byte> Hours;
        public List<DayOfWeek> DaysOfWeek;
        public List<byte> DaysOfMonth;
        public List<byte> Months;

        public Schedule()
        {
            Hours = new List<byte>();
            DaysOfWeek = new List<DayOfWeek>();
            DaysOfMonth = new List<byte>();
            Months = new List<byte>();
        }

        private void DecodeDaysOfWeek(byte data)
        {
            DaysOfWeek = new List<DayOfWeek>();
            // Bit 7 is never tested, so it is dropped. Each set bit is a power of two, which the
            // byte overload of GetDayOfWeek always accepts.
            byte mask = 0x01;
            for (int i = 0; i < 7; i++)
            {
                if ((data & mask) > 0)
                {
                    DaysOfWeek.Add(GetDayOfWeek(mask));
                }
                mask <<= 1;
            }
        }

        /// <summary>
        /// Turns bitsCount bits, starting at source[index], into values, where bit i of the span
        /// gives value i + delta. For days of month (delta 1), byte 5 = 0x02 is bit 9 and yields
        /// day 10. The list is cleared and refilled in place rather than replaced.
        /// </summary>
        private void DecodeList(IList<byte> list, int delta, int bitsCount, byte[] source, int index)
        {
            list.Clear();

            for (int i = 0; i < bitsCount;)
            {
                int n = i/8;
                byte data = source[index + n];
                //1,2,4,8...128
                for (int j = 0; j < 8 && i < bitsCount; j++, i++)
                {
                    int mask = 1 << j;
                    if ((data & mask) > 0)
                    {
                        list.Add((byte) (i + delta));
                    }
                }
            }
        }

        /// <summary>
        /// Clears each byte first, then sets bit m of byte i when the list contains m + 8*i +
        /// delta, so duplicates collapse to one bit. Every bit of the bytesCount bytes is tested.
        /// For example, month 13 would set bit 4 of byte 9, which Decode skips because it reads
        /// only 12 bits.
        /// </summary>
        private void EncodeList(IList<byte> list, int delta, int bytesCount, byte[] destination, int index)
        {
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
                destination[index + i] = 0;

                for (int m = 0; m < 8; m++)
                {
                    var val = (byte) (m + 8*i + delta);
                    if (list.Contains(val))
                    {
                        destination[index + i] |= (byte) (1 << m);
                    }
                }
            }
        }

        private byte EncodeGetDaysOfWeek()
        {
            int result = 0;

            if (DaysOfWeek == null || DaysOfWeek.Count == 0) return (byte) result;

            for (int i = 0; i < DaysOfWeek.Count; i++)
            {
                byte value = GetDayOfWeek(DaysOfWeek[i]);
                result |= value;
            }

            return (byte) result;
        }

        internal void Decode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException("encodedData");
            }
            // Ten bytes are the minimum, and any bytes after the tenth are ignored.
            if (encodedData.Length < 10)
            {
                throw new ArgumentOutOfRangeException("encodedData");
            }

            DecodeList(Hours, 0, 24, encodedData, 0);
            DecodeDaysOfWeek(encodedData[3]);
            DecodeList(DaysOfMonth, 1, 31, encodedData, 4);
            DecodeList(Months, 1, 12, encodedData, 8);
        }

        /// <summary>
        /// Hours {0, 9}, Monday and Friday, day 1 and month 12 give the bytes 01 02 00 11 01 00 00
        /// 00 00 08.
        /// </summary>
        internal byte[] Encode()
        {
            var result = new byte[10];
            EncodeList(Hours, 0, 3, result, 0);
            result[3] = EncodeGetDaysOfWeek();
            EncodeList(DaysOfMonth, 1, 4, result, 4);
            EncodeList(Months, 1, 2, result, 8);

            return result;
        }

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
                default:
                    throw new ArgumentOutOfRangeException("dayOfWeek");
            }
        }

        /// <summary>
        /// Inverse of the byte overload: Monday maps to 0x01, up to Sunday at 0x40.
        /// </summary>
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
