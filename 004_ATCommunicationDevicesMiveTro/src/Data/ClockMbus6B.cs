using AT.Communication.Devices.MiveTro.Registers;
using System;

namespace AT.Communication.Devices.MiveTro.Data {
    public class ClockMbus6B : IRegister {
        int IRegister.DataLength {
            get {
                return 6;
            }
        }

        Registers.Enums.Register IRegister.Register {
            get {
                return Registers.Enums.Register.ClockMbus6B;
            }
        }

        /// <summary>
        /// Data i czas.
        /// </summary>
        public DateTime? Date {
            get;
            private set;
        }

        /// <summary>
        /// Znacznik "czasu letniego".
        /// </summary>
        public bool IsSummerTime {
            get;
            private set;
        }

        /// <summary>
        /// Taken from a flag bit in the data, not computed from Date, so it can disagree with the
        /// decoded year.
        /// </summary>
        public bool IsLeapYear {
            get;
            private set;
        }

        /// <summary>
        /// Also read from the data rather than derived from Date. Device values 1–6 map directly to
        /// Monday–Saturday, and both 0 and 7 give Sunday, since DayOfWeek.Sunday is 0.
        /// </summary>
        public DayOfWeek DayOfWeek {
            get;
            private set;
        }

        public ClockMbus6B(DateTime? date, bool isSummerTime, bool isLeapYear, DayOfWeek dayOfWeek) {
            this.Date = date;
            this.IsSummerTime = isSummerTime;
            this.IsLeapYear = isLeapYear;
            this.DayOfWeek = dayOfWeek;
        }

        /// <summary>
        /// Method decodes data from MBus 6B data field - not Rtc data format.
        /// </summary>
        public static ClockMbus6B Decode(byte[] encodedData, int index) {
            #region Params validate
            if (encodedData == null)
                throw new ArgumentNullException("encodedData");
            if (index < 0 || encodedData.Length < index + 6)
                throw new ArgumentException("index");
            #endregion

            // Bajt najmłodszy.
            int firstByte = encodedData[index];
            // Drugi bajt najmłodszy.
            int secondByte = encodedData[index + 1];
            // Trzeci bajt najmłodszy.
            int thirdByte = encodedData[index + 2];
            // Czwarty bajt - najsterszy.
            byte fourthByte = encodedData[index + 3];
            //Piąty bajt - najsterszy.
            int fifthByte = encodedData[index + 4];

            // Sekundą jest pierwszych 6 bitów bajtu najmłodszego.
            int seconds = firstByte & 0x3F;
            // Minutą jest pierwszych 6 bitów drugiego bajtu najmłodszego.
            int minutes = secondByte & 0x3F;
            // Godziną jest pierwszych 5 bitów trzeciego bajtu najmłodszego.
            int hours = thirdByte & 0x1F;
            //Datą jest pierwszych 5 bitów czwartego bajtu najmłodszego
            int day = fourthByte & 0x1F;
            //Miesiącem jest pierwszy półbajt piątego bajtu
            int month = fifthByte & 0x0F;

            //Dzień tygodnia jest na trzech bitach trzeciego bajtu
            DayOfWeek dayOfWeek = (DayOfWeek)((thirdByte >> 5 == 7) ? 0 : (thirdByte >> 5));

            //Czas letni jest na 7 pozycji pierwszego bajtu
            bool isSummerTime = (firstByte & 0x40) != 0;

            //Rok przestępny jest na 8 pozycji pierwszego bajtu
            bool isLeapYear = (firstByte & 0x80) != 0;

            // Same year layout as the 4B clock. Bits 5–7 of the fourth byte are year bits 0–2. The
            // high nibble of the fifth byte, shifted right by one and masked with 120 (0x78),
            // supplies bits 3–6. The 0–127 field is added to 2000.
            int year = (fourthByte >> 5);
            fifthByte >>= 1;
            fifthByte &= 120;
            year = year | fifthByte;
            year += 2000;

            DateTime? value = null;
            // Invalid combinations, such as day 31 in a 30-day month or a second of 60 and up,
            // leave Date null while the flags are still returned.
            try
            {
                value = new DateTime(year, month, day, hours, minutes, seconds);
            }
            catch { }

            return new ClockMbus6B(value, isSummerTime, isLeapYear, dayOfWeek);
        }

        public void Encode(byte[] destination, int index) {
            throw new NotSupportedException();
        }
    }
}
