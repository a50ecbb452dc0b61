using System;

using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data {
    /// <summary>
    /// RtcClock3B - time and minute stamps of the occurrence. 36 bit Time stamps register.
    /// Reads from the RTC (Real Time Clock) control system and makes a time stamp including
    /// date and time (up to matches). Register is set up for a measurement point parameters. Writing is permitted only for a service software for the
    /// debug tests without influence on a memory. A software reads the register
    /// to make time stamps. A reading requires two sequential readouts to
    /// avoid register contents distorsions during recording in the process of a reading. This register is used for time stamps of a leakage and a backwards
    /// flow.
    /// </summary>
    public class RtcClock3B : IRegister {
        /// <inheritdoc />
        int IRegister.DataLength
        {
            // Three bytes. Byte 0 holds minute (bits 0 to 5) and the hour's low two bits (6 and
            // 7). Byte 1 holds day (0 to 4) and the hour's high three bits (5 to 7). Byte 2 holds
            // month (0 to 3), the summer flag (4) and the year's low three bits (5 to 7).
            get { return 3; }
        }
        /// <inheritdoc />
        Register IRegister.Register
        {
            get { return Register.Clock3B; }
        }
        /// <summary>
        /// Date and time of occurence
        /// </summary>
        public DateTime? Date { get; }
        /// <summary>
        /// Indicates wether device is in summer time mode
        /// </summary>
        public bool IsSummerTime { get; }
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="date">Date and time of occurence</param>
        /// <param name="isSummerTime">Indicates wether device is in summer time mode</param>
        public RtcClock3B(DateTime? date, bool isSummerTime)
        {
            this.Date = date;
            this.IsSummerTime = isSummerTime;
        }
        /// <summary>
        /// Decode register from bytes
        /// </summary>
        /// <param name="encodedData">source of data</param>
        /// <param name="index">starting index</param>
        /// <returns>created register</returns>
        public static RtcClock3B Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));
            if (index < 0 || encodedData.Length < index + ((IRegister)(new RtcClock3B(null, false))).DataLength)
                throw new ArgumentException(nameof(index));

            // The hour is split across two bytes. Hour 13 (0b01101) keeps 01 in byte 0 bits 6 and
            // 7 and 011 in byte 1 bits 5 to 7. Shifting gives 1 | 12 = 13.
            var hour = (byte)((encodedData[index + 0] >> 6) | ((encodedData[index + 1] & 0b11100000) >> 3));
            var minute = (byte)(encodedData[index + 0] & 0b00111111);
            var day = (byte)(encodedData[index + 1] & 0b00011111);
            var isSummerTime = (encodedData[index + 2] & 0b00010000) != 0;
            var month = (byte)(encodedData[index + 2] & 0b00001111);
            // Only the low three bits of the year are stored. The full year is the current year
            // rounded down to a multiple of 8 plus those bits. For example, a current year of 2021
            // gives 2016, and stored 5 then gives 2021.
            var year = encodedData[index + 2] >> 5;
            var fullYear = DateTime.Now.Year;
            fullYear &= 0xFFF8;
            fullYear |= year;

            DateTime? date;
            // A zero month or day cannot form a DateTime, so it becomes null here instead of
            // throwing.
            if (fullYear == 0 || month == 0 || day == 0)
            {
                date = null; //means "not valid date" in the OMS spec
            }
            else
            {
                // Month 13 to 15, hour 24 to 31 or minute 60 to 63 fit the bit fields but make the
                // DateTime constructor throw ArgumentOutOfRangeException.
                date = new DateTime(fullYear, month, day, hour, minute, 0, 0);
            }

            return new RtcClock3B(date, isSummerTime);
        }

        /// <inheritdoc />
        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
                throw new ArgumentNullException(nameof(destination));
            if (index < 0 || destination.Length < index + ((IRegister)this).DataLength)
                throw new ArgumentException(nameof(index));
            // With a null Date, none of the three bytes is assigned. The previous destination
            // content stays, and only the summer bit below may change it.
            if (this.Date != null)
            {
                var date = this.Date.Value;
                // The byte cast keeps only the hour's low two bits in bits 6 and 7. 13 << 6 is
                // 0x340, which leaves 0x40.
                destination[index] = (byte)((date.Hour << 6) | (date.Minute & 0b00111111));
                // Shifting left by 3 and masking 0xE0 places hour bits 2 to 4 into bits 5 to 7,
                // mirroring Decode.
                destination[index + 1] = (byte)(((date.Hour << 3) & 0b11100000) | (date.Day & 0b00011111));
                // The byte cast leaves only the year's low three bits in bits 5 to 7. Bit 4 is
                // cleared by this assignment.
                destination[index + 2] = (byte)((date.Year << 5) | (date.Month & 0b00001111));
            }
            // This must follow the date bytes, because the assignment to byte 2 above would clear
            // the summer bit.
            if (this.IsSummerTime)
                destination[index + 2] |= 0b00010000;
        }
    }
}
