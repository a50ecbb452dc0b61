/*
 * Converts a 10-byte schedule register to and from four lists: the hours, weekdays, days of month
 * and months in which the meter is on. Each list is a bit mask in which the lowest bit of each
 * byte comes first. Decode reads each mask with DecodeList or DecodeDaysOfWeek and passes the
 * lists to the constructor. Encode writes the same offsets back with EncodeList and
 * EncodeGetDaysOfWeek, and the two GetDayOfWeek overloads map between weekdays and single-bit
 * masks.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data {
    /// <summary>
    /// Schedule - hours, days of week, days of month and months when the meter is turned ON.
    /// </summary>
    public class Schedule : IRegister {
        /// <inheritdoc />
        int IRegister.DataLength
        {
            // The 10 bytes are 3 hour bytes at offsets 0–2, 1 weekday byte at 3, 4 day-of-month
            // bytes at 4–7 and 2 month bytes at 8–9, as Decode and Encode use them.
            get { return 10; }
        }
        /// <inheritdoc />
        Register IRegister.Register
        {
            get { return Register.Schedule; }
        }
        /// <summary>
        /// Hours when meter is turned ON
        /// </summary>
        public IList<byte> Hours { get; }
        /// <summary>
        /// Days of week when meter is turned ON
        /// </summary>
        public IList<DayOfWeek> DaysOfWeek { get; }
        /// <summary>
        /// Days of month when meter is turned ON
        /// </summary>
        public IList<byte> DaysOfMonth { get; }
        /// <summary>
        /// Months when meter is turned ON
        /// </summary>
        public IList<byte> Months { get; }
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="hours">Hours when meter is turned ON</param>
        /// <param name="daysOfWeek">Days of week when meter is turned ON</param>
        /// <param name="daysOfMonth">Days of month when meter is turned ON</param>
        /// <param name="months">Months when meter is turned ON</param>
        public Schedule(IList<byte> hours, IList<DayOfWeek> daysOfWeek, IList<byte> daysOfMonth, IList<byte> months)
        {
            // ReadOnlyCollection wraps the caller's list without copying it, so later changes to
            // that list show through these properties. A null argument throws
            // ArgumentNullException here.
            this.Hours = new System.Collections.ObjectModel.ReadOnlyCollection<byte>(hours);
            this.DaysOfWeek = new System.Collections.ObjectModel.ReadOnlyCollection<DayOfWeek>(daysOfWeek);
            this.DaysOfMonth = new System.Collections.ObjectModel.ReadOnlyCollection<byte>(daysOfMonth);
            this.Months = new System.Collections.ObjectModel.ReadOnlyCollection<byte>(months);
        }
        /// <summary>
        /// Decode register from bytes
        /// </summary>
        /// <param name="encodedData">source of data</param>
        /// <param name="index">starting index</param>
        /// <returns>created register</returns>
        public static Schedule Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));
            if (index < 0 || encodedData.Length < index + 10)
                throw new ArgumentException(nameof(index));
            var hours = new List<byte>();
            var daysOfMonth = new List<byte>();
            var months = new List<byte>();

            // Hours use delta 0, so bit 0 means hour 0. Days of month and months use delta 1, so
            // bit 0 means day 1 or January.
            DecodeList(hours, 0, 24, encodedData, index);
            var daysOfWeek = DecodeDaysOfWeek(encodedData[index + 3]);
            DecodeList(daysOfMonth, 1, 31, encodedData, index + 4);
            DecodeList(months, 1, 12, encodedData, index + 8);

            return new Schedule(hours, daysOfWeek, daysOfMonth, months);
        }

        /// <inheritdoc />
        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
                throw new ArgumentNullException(nameof(destination));
            if (index < 0 || destination.Length < index + ((IRegister)this).DataLength)
                throw new ArgumentException(nameof(index));
            // The byte counts 3, 4 and 2 cover the 24, 31 and 12 bits that Decode reads, rounded
            // up to whole bytes.
            EncodeList(this.Hours, 0, 3, destination, index);
            destination[index + 3] = this.EncodeGetDaysOfWeek();
            EncodeList(this.DaysOfMonth, 1, 4, destination, index + 4);
            EncodeList(this.Months, 1, 2, destination, index + 8);
        }

        private static IList<DayOfWeek> DecodeDaysOfWeek(byte data)
        {
            var ret = new List<DayOfWeek>();
            byte bit = 1;
            // Only bits 0–6 are read, from Monday up to Sunday, so bit 7 of the weekday byte is
            // dropped on decode.
            for (var i = 0; i < 7; i++)
            {
                if ((data & bit) > 0)
                    ret.Add(GetDayOfWeek(bit));
                bit <<= 1;
            }
            return ret;
        }

        private static void DecodeList(ICollection<byte> list, int delta, int bitsCount, byte[] source, int index)
        {
            list.Clear();
            var i = 0;
            // Bit i of the mask becomes the value i + delta. For example, months bytes 0x05, 0x08
            // with delta 1 give bits 0, 2 and 11, which decode to months 1, 3 and 12.
            while (i < bitsCount)
            {
                var iByte = i / 8;
                var data = source[index + iByte];
                for (var j = 0; j < 8 && i < bitsCount; j++, i++)
                {
                    var bit = 1 << j;
                    if ((data & bit) > 0)
                        list.Add((byte)(i + delta));
                }
            }
        }

        private static void EncodeList(ICollection<byte> list, int delta, int bytesCount, IList<byte> destination, int index)
        {
            if (list == null || list.Count == 0)
            {
                for (var i = 0; i < bytesCount; i++)
                    destination[index + i] = 0;
                return;
            }
            // Each byte is cleared before its bits are set. A value whose bit falls outside
            // bytesCount * 8 bits, such as hour 30, is left out without an error.
            for (var i = 0; i < bytesCount; i++)
            {
                destination[index + i] = 0;
                for (var j = 0; j < 8; j++)
                {
                    // This is the reverse of DecodeList. For example, with delta 1 and i = 1, j =
                    // 3, day of month 12 sets bit 3 of the second day byte.
                    var itemIndex = (byte)(j + 8 * i + delta);
                    if (list.Contains(itemIndex))
                        destination[index + i] |= (byte)(1 << j);
                }
            }
        }

        private static DayOfWeek GetDayOfWeek(byte dayOfWeek)
        {
            // Only single-bit masks map to a weekday. DecodeDaysOfWeek passes one bit at a time,
            // so every call it makes hits a case.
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
                    throw new ArgumentOutOfRangeException(nameof(dayOfWeek));
            }
        }

        private static byte GetDayOfWeek(DayOfWeek dayOfWeek)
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
                default:
                    throw new ArgumentOutOfRangeException(nameof(dayOfWeek));
            }
        }

        private byte EncodeGetDaysOfWeek()
        {
            var data = 0;
            // An empty weekday list encodes as 0, with no day set.
            if (this.DaysOfWeek == null || this.DaysOfWeek.Count == 0)
                return (byte)data;
            for (var i = 0; i < this.DaysOfWeek.Count; i++)
            {
                var byteValue = GetDayOfWeek(this.DaysOfWeek[i]);
                data |= byteValue;
            }

            return (byte)data;
        }
    }
}
