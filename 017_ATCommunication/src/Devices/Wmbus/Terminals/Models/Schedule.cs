/*
 * Holds when a device runs in normal mode and converts it to and from an eight-byte block. Byte 0
 * keeps the normal-mode hour in its low nibble and the economic-mode hour minus eight in its high
 * nibble; byte 1 is a weekday mask; bytes 2-5 and 6-7 are little-endian masks of days of month and
 * months. Decode replaces every list, and Encode rebuilds the masks from them.
 */
using System;
using System.Collections.Generic;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.Models
{
    public class Schedule
    {
        public byte EconomicModeActivationHour;        

        public byte NormalModeActivationHour;

        public List<byte> NormalModeDaysOfMonth;

        public List<DayOfWeek> NormalModeDaysOfWeek;

        public List<byte> NormalModeMonths;

        /// <summary>
        /// The default hours 8 and 16 encode byte 0 as 0x88.
        /// </summary>
        public Schedule()
        {
            NormalModeActivationHour = 8;
            EconomicModeActivationHour = 16;
            NormalModeDaysOfMonth = new List<byte>();
            NormalModeDaysOfWeek = new List<DayOfWeek>();
            NormalModeMonths = new List<byte>();
        }

        /// <summary>
        /// Bit i set means day i + 1; bits 0-30 are read, so bit 31 is ignored.
        /// </summary>
        private void DecodeDaysOfMonth(uint data)
        {
            NormalModeDaysOfMonth = new List<byte>();
            uint mask = 0x01;
            for (int i = 0; i < 31; i++)
            {
                if ((data & mask) > 0)
                    NormalModeDaysOfMonth.Add((byte)(i + 1));
                mask = mask << 1;
            }
        }

        /// <summary>
        /// Bit 0 is Monday through bit 6 Sunday, as mapped by GetDayOfWeek; bit 7 is ignored, so
        /// 0x41 gives Monday and Sunday.
        /// </summary>
        private void DecodeDaysOfWeek(byte data)
        {
            NormalModeDaysOfWeek = new List<DayOfWeek>();
            byte mask = 0x01;
            for (byte i = 0; i < 7; i++)
            {
                if ((data & mask) > 0)
                    NormalModeDaysOfWeek.Add(GetDayOfWeek(i));
                mask = (byte) (mask << 1);
            }
        }

        /// <summary>
        /// Bit 0 is January through bit 11 December; bits 12-15 are ignored.
        /// </summary>
        private void DecodeMonths(ushort data)
        {
            NormalModeMonths = new List<byte>();
            int mask = 0x01;
            for (int i = 0; i < 12; i++)
            {
                if ((data & mask) > 0)
                    NormalModeMonths.Add((byte)(i + 1));
                mask = mask << 1;
            }
        }

        /// <summary>
        /// Sets bit day - 1 for each day 1-31 found in the list; values outside that range are
        /// dropped and duplicates merge, so days {1, 15} give 0x4001.
        /// </summary>
        private uint GetDaysOfMonth()
        {
            int data = 0;

            if (NormalModeDaysOfMonth == null || NormalModeDaysOfMonth.Count == 0)
                return (byte)data;

            int mask = 0x01;
            for (byte i = 1; i < 32; i++)
            {
                if (NormalModeDaysOfMonth.Contains(i))
                    data |= mask;
                mask = mask << 1;
            }
            return (uint)data;
        }

        /// <summary>
        /// ORs one bit per listed weekday, Monday at bit 0; an undefined DayOfWeek value makes
        /// GetBitNumber throw.
        /// </summary>
        private byte GetDaysOfWeek()
        {
            int data = 0;
            if (NormalModeDaysOfWeek == null || NormalModeDaysOfWeek.Count == 0)
                return (byte)data;
            
            for (int i = 0; i < NormalModeDaysOfWeek.Count; i++)
                data |= (1 << GetBitNumber(NormalModeDaysOfWeek[i]));

            return (byte)data;
        }

        private byte GetBitNumber(DayOfWeek dayOfWeek)
        {
            switch (dayOfWeek)
            {
                case DayOfWeek.Monday:
                    return 0;
                case DayOfWeek.Tuesday:
                    return 1;
                case DayOfWeek.Wednesday:
                    return 2;
                case DayOfWeek.Thursday:
                    return 3;
                case DayOfWeek.Friday:
                    return 4;
                case DayOfWeek.Saturday:
                    return 5;
                case DayOfWeek.Sunday:
                    return 6;
                default:
                    throw new ArgumentOutOfRangeException("dayOfWeek");
            }
        }

        private DayOfWeek GetDayOfWeek(byte bitNumber)
        {
            switch (bitNumber)
            {
                case 0:
                    return DayOfWeek.Monday;
                case 1:
                    return DayOfWeek.Tuesday;
                case 2:
                    return DayOfWeek.Wednesday;
                case 3:
                    return DayOfWeek.Thursday;
                case 4:
                    return DayOfWeek.Friday;
                case 5:
                    return DayOfWeek.Saturday;
                case 6:
                    return DayOfWeek.Sunday;
                default:
                    throw new ArgumentOutOfRangeException("bitNumber");
            }
        }

        /// <summary>
        /// Same scheme as GetDaysOfMonth for months 1-12, so {1, 12} gives 0x0801.
        /// </summary>
        private ushort GetMonths()
        {
            int data = 0;
            if (NormalModeMonths == null || NormalModeMonths.Count == 0)
                return (ushort)data;
            
            int mask = 0x01;
            for (byte i = 1; i < 13; i++)
            {
                if (NormalModeMonths.Contains(i))
                    data |= mask;
                mask = mask << 1;
            }
            return (ushort)data;
        }

        /// <summary>
        /// A null array or one under eight bytes throws before any field changes.
        /// </summary>
        internal void Decode(byte[] encodedData)
        {
            if (encodedData == null)
                throw new ArgumentNullException("encodedData");
            if (encodedData.Length < 8)
                throw new ArgumentOutOfRangeException("encodedData");
            
            NormalModeActivationHour = (byte)(encodedData[0] & 0x0F);
            // The high nibble stores the economic hour minus eight, so 0x88 decodes to hours 8 and
            // 16, and economic hours span 8 to 23.
            EconomicModeActivationHour = (byte)(((encodedData[0] & 0xF0) >> 4) + 8);
            DecodeDaysOfWeek(encodedData[1]);
            DecodeDaysOfMonth(encodedData.ToUInt32(index: 2, isLittleEndian: true));
            DecodeMonths(encodedData.ToUInt16(index: 6, isLittleEndian: true));            
        }

        internal byte[] Encode()
        {
            var result = new byte[8];

            // The normal hour must fit in 0-15 and the economic hour in 8-23; values outside those
            // ranges do not round-trip through Decode.
            result[0] = NormalModeActivationHour;
            result[0] |= (byte)((EconomicModeActivationHour - 8) << 4);

            result[1] = GetDaysOfWeek();
            // Both masks are written little-endian to match Decode, so month mask 0x0801 becomes
            // bytes 01 08 at offsets 6 and 7.
            GetDaysOfMonth().GetBytes(isLittleEndian: true).CopyTo(result, 2);
            GetMonths().GetBytes(isLittleEndian: true).CopyTo(result, 6);

            return result;
        }
    }
}
