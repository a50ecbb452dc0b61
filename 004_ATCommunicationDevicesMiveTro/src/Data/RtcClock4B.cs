using System;

using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data {
    /// <summary>
    /// RtcClock4B - date and time. 36 bit RTC (Real Time Clock) register. This
    /// register is set up for a measurement point parameters.A software
    /// should set up the register using service tools. Time change in the register will be carried out in accordance with the equipment
    /// configuration parameters.If using the appropriate mode, a software
    /// can request or set up clock summer time mode manually.Time change
    /// is carried out with an accuracy of 15 minutes by default.
    /// </summary>
    public class RtcClock4B : IRegister {
        /// <inheritdoc />
        int IRegister.DataLength
        {
            // Four bytes. Bytes 0 and 1 match RtcClock3B. Byte 2 holds month (0 to 3), summer flag
            // (4) and day of week (5 to 7). Byte 3 holds the year offset from 2000 (0 to 6) and
            // the time-change flag (7).
            get { return 4; }
        }
        /// <inheritdoc />
        Register IRegister.Register
        {
            get { return Register.Clock4B; }
        }
        /// <summary>
        /// Indicates if to change the time
        /// </summary>
        public bool ActivateTimeChange { get; }
        /// <summary>
        /// Timestam for RTC
        /// </summary>
        public DateTime DateAndTime { get; }
        /// <summary>
        /// Day of week for RTC timestamp
        /// </summary>
        public DayOfWeek DayOfWeek { get; }
        /// <summary>
        /// Indicates wether device is in summer time mode
        /// </summary>
        public bool IsSummerTime { get; }
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="activateTimeChange">Indicates if to change the time</param>
        /// <param name="dateAndTime">Timestam for RTC</param>
        /// <param name="dayOfWeek">Day of week for RTC timestamp</param>
        /// <param name="isSummerTime">Indicates wether device is in summer time mode</param>
        public RtcClock4B(bool activateTimeChange, DateTime dateAndTime, DayOfWeek dayOfWeek, bool isSummerTime)
        {
            this.ActivateTimeChange = activateTimeChange;
            this.DateAndTime = dateAndTime;
            this.DayOfWeek = dayOfWeek;
            this.IsSummerTime = isSummerTime;
        }

        /// <summary>
        /// Decode register from bytes
        /// </summary>
        /// <param name="encodedData">bytes to decode</param>
        /// <param name="index">staring index</param>
        /// <returns>register</returns>
        /// <exception cref="ArgumentNullException"><paramref name="encodedData"/> is null</exception>
        /// <exception cref="ArgumentException"><paramref name="index"/> is invalid or more datat is required</exception>
        public static RtcClock4B Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));
            // DateTime.Now only fills the throwaway instance used to read DataLength (4). Index
            // plus four must fit, and a negative index is rejected.
            if (index < 0 || encodedData.Length < index + ((IRegister)(new RtcClock4B(false, DateTime.Now, DayOfWeek.Monday, false))).DataLength)
                throw new ArgumentException(nameof(index));

            // The hour is split like in RtcClock3B: low two bits in byte 0 bits 6 and 7, high
            // three bits in byte 1 bits 5 to 7.
            var hour = (byte)((encodedData[index + 0] >> 6) | ((encodedData[index + 1] & 0b11100000) >> 3));
            byte minute = (byte)(encodedData[index + 0] & 0b00111111);
            byte day = (byte)(encodedData[index + 1] & 0b00011111);
            // On the wire, Monday to Saturday are 1 to 6 and Sunday is 7. DayOfWeek uses 0 for
            // Sunday, so 7 is remapped. A raw 0 also casts to Sunday.
            var dayOfWeek = (DayOfWeek)(encodedData[index + 2] >> 5);
            if (dayOfWeek == (DayOfWeek)7)
                dayOfWeek = System.DayOfWeek.Sunday;
            bool isSummerTime = (encodedData[index + 2] & 0b00010000) != 0;
            byte month = (byte)(encodedData[index + 2] & 0b00001111);
            bool activateTimeChange = (encodedData[index + 3] & 0b10000000) != 0;
            byte year = (byte)(encodedData[index + 3] & 0b01111111);
            // The year is an offset 0 to 127, giving 2000 to 2127. Unlike RtcClock3B there is no
            // null fallback: a zero month or day, month above 12, hour above 23 or minute above 59
            // throws ArgumentOutOfRangeException.
            var dateTime = new DateTime(2000 + year, month, day, hour, minute, 0, 0);


            return new RtcClock4B(activateTimeChange, dateTime, dayOfWeek, isSummerTime);
        }

        /// <inheritdoc />
        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
                throw new ArgumentNullException(nameof(destination));
            if (index < 0 || destination.Length < index + ((IRegister)this).DataLength)
                throw new ArgumentException(nameof(index));

            var dayOfWeek = (byte)this.DayOfWeek;
            // DayOfWeek gives Sunday as 0, but the wire uses 7, mirroring Decode.
            if (dayOfWeek == 0)
                dayOfWeek = 7;

            // The byte cast keeps only the hour's low two bits in bits 6 and 7.
            destination[index] = (byte)((this.DateAndTime.Minute & 0b00111111) | ((this.DateAndTime.Hour << 6)));
            destination[index + 1] = (byte)((this.DateAndTime.Day & 0b00011111) | (this.DateAndTime.Hour << 3) & 0b11100000);
            // The day of week is shifted into bits 5 to 7, so only 1 to 7 fit. Bit 4 carries the
            // summer flag.
            destination[index + 2] = (byte)((this.DateAndTime.Month & 0b00001111) | (this.IsSummerTime ? 0b00010000 : 0) | (dayOfWeek << 5));
            // The year offset is masked to seven bits, so years outside 2000 to 2127 wrap. For
            // example, 2130 is written as 2 and decodes as 2002.
            destination[index + 3] = (byte)((this.DateAndTime.Year - 2000) & 0b01111111 | (this.ActivateTimeChange ? 0b10000000 : 0));

        }
    }
}
