using System;
using System.Linq;

using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data {
    /// <summary>
    /// Time - RTC time. Control register for Real Time Clock.Allows a software to read
    /// Time/Day of week/Status, to load correct Time and to switch on/off Day of week and summer time.
    /// </summary>
    public class RtcTime : IRegister {
        int IRegister.DataLength
        {
            // Eight bytes, each one field: second, minute, hour, day, day of week, month, year
            // minus 2000, status.
            get { return 8; }
        }
        Register IRegister.Register
        {
            get { return Register.Time; }
        }
        /// <summary>
        /// Date and Time
        /// </summary>
        public DateTime DayTimeAndDate { get; }
        /// <summary>
        /// Day of the Week
        /// </summary>
        public DayOfWeek DayOfWeek { get; }
        /// <summary>
        /// Status represented in byte
        /// </summary>
        public byte Status { get; }
        /// <summary>
        /// indicates wether there is highlight in DST, null if there is no info
        /// </summary>
        public bool? IsSummerTime
        {
            get
            {
                // Status bit 1 (value 2) enables DST, and bit 0 (value 1) is read only when it is
                // set. Status 3 gives true, status 2 gives false, and status 1 gives null.
                if (!DstEnable)
                    return null;
                return (Status & 1) == 1;
            }
        }
        /// <summary>
        /// indicates wether there is highlight in DST
        /// </summary>
        public bool DstEnable
        {
            get { return (Status & 2) == 2; }
        }
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="dayTimeAndDate">Date and Time</param>
        /// <param name="dayOfWeek">Day of the Week</param>
        /// <param name="status">Status represented in byte</param>
        public RtcTime(DateTime dayTimeAndDate, DayOfWeek dayOfWeek, byte status)
        {
            this.DayTimeAndDate = dayTimeAndDate;
            this.DayOfWeek = dayOfWeek;
            this.Status = status;
        }
        /// <summary>
        /// Decode register from bytes
        /// </summary>
        /// <param name="encodedData">source of data</param>
        /// <param name="index">starting index</param>
        /// <returns>created register</returns>
        public static RtcTime Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));
            if (index < 0 || encodedData.Length < index + ((IRegister)(new RtcTime(DateTime.Now, System.DayOfWeek.Monday, 0))).DataLength)
                throw new ArgumentException(nameof(index));

            // Each field is read as a plain binary number. The year is 2000 plus the byte, so 2000
            // to 2255. Out-of-range month, day, hour, minute or second makes the DateTime
            // constructor throw ArgumentOutOfRangeException.
            var dateAndTime = new DateTime(2000 + encodedData[index + 6], encodedData[index + 5], encodedData[index + 3], encodedData[index + 2], encodedData[index + 1], encodedData[index]);
            var dayOfWeek = (DayOfWeek)encodedData[index + 4];
            // The wire value 7 means Sunday, which DayOfWeek numbers 0. Values 1 to 6 cast
            // straight to Monday to Saturday.
            if (dayOfWeek == (DayOfWeek)7)
                dayOfWeek = DayOfWeek.Sunday;

            byte status = encodedData[index + 7];

            return new RtcTime(dateAndTime, dayOfWeek, status);
        }

        /// <inheritdoc />
        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
                throw new ArgumentNullException(nameof(destination));
            if (index < 0 || destination.Length < index + ((IRegister)this).DataLength)
                throw new ArgumentException(nameof(index));

            var dayOfWeek = (byte)this.DayOfWeek;
            // Sunday goes out as 7, mirroring Decode.
            if (dayOfWeek == 0)
                dayOfWeek = 7;

            destination[index] = (byte)this.DayTimeAndDate.Second;
            destination[index + 1] = (byte)this.DayTimeAndDate.Minute;
            destination[index + 2] = (byte)this.DayTimeAndDate.Hour;
            destination[index + 3] = (byte)this.DayTimeAndDate.Day;
            destination[index + 4] = dayOfWeek;
            destination[index + 5] = (byte)this.DayTimeAndDate.Month;
            // The byte cast keeps the low eight bits, so years outside 2000 to 2255 wrap.
            destination[index + 6] = (byte)(this.DayTimeAndDate.Year - 2000);
            // Status is written back unchanged, so the DST enable and summer bits round-trip.
            destination[index + 7] = this.Status;
        }
    }
}
