using AT.Communication.Devices.MiveTro.Registers;
using System;

namespace AT.Communication.Devices.MiveTro.Data {
    public class ClockMbus4B : IRegister {
        int IRegister.DataLength {
            get {
                return 4;
            }
        }

        Registers.Enums.Register IRegister.Register {
            get {
                return Registers.Enums.Register.ClockMbus4B;
            }
        }

        /// <summary>
        /// Null when the decoded fields do not form a valid date and time. The summer-time and Aeg
        /// flags are still filled in that case.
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
        /// Automatyczne certyfikowane korekcja błędu dobowego (Automatic error correction with certification).
        /// </summary>
        public byte Aeg {
            get;
            private set;
        }

        public ClockMbus4B(DateTime? value, bool isSummerTime, byte aeg) {
            this.Date = value;
            this.IsSummerTime = isSummerTime;
            this.Aeg = aeg;
        }

        /// <summary>
        /// Method decodes data from MBus 4B data field - not Rtc data format.
        /// </summary>
        public static ClockMbus4B Decode(byte[] encodedData, int index) {
            #region Params validate
            if (encodedData == null)
                throw new ArgumentNullException("encodedData");
            if (index < 0 || encodedData.Length < index + 4)
                throw new ArgumentException("index");
            #endregion

            // Bajt najmłodszy.
            int firstByte = encodedData[index];
            // Drugi bajt najmłodszy.
            byte secondByte = encodedData[index + 1];
            // Trzeci bajt najmłodszy
            int thirdByte = encodedData[index + 2];
            // Bajt najstarszy.
            int fourthByte = encodedData[index + 3];

            // Minutą jest pierwszych 6 bitów bajtu najmłodszego.
            int minutes = firstByte & 0x3F;
            // Godziną jest pierwszych 5 bitów drugiego bajtu najmłodszego.
            int hours = secondByte & 0x1F;
            // Dniem jest pierwszych 5 bitów trzeciego bajtu najmłodszego.
            int day = thirdByte & 0x1F;
            // Miesiącem jest pierwszy półbajt bajtu najstarszego.
            int month = fourthByte & 0x0F;

            // Znacznik czasu letniego jest na 7 pozycji drugiego bajtu.
            bool isSummerTime = (secondByte & 0x80) != 0;

            // Korekta błędu dobowego - aeg - jest na bitach 5 i 6 drugiego bajtu.
            byte aeg = (byte)((secondByte >> 5) & 0x03);

            // Rok składa się z 3 najstarszych bitów trzeciego bajtu i 4 najstarszych bitów bajtu najstarszego.
            thirdByte >>= 5;
            // Shifting right by one and masking with 120 (0x78) moves the high nibble of the last
            // byte to year bits 3–6. For example, bytes 2 and 3 as 0x61, 0x21 give day 1, month 1
            // and year field 16 | 3 = 19.
            fourthByte >>= 1;
            fourthByte &= 120;

            int year = fourthByte | thirdByte;
            year = 2000 + year;

            DateTime? value = null;
            // Out-of-range fields, such as month 0 or 13 or an hour of 24 and up, make the
            // DateTime constructor throw. The catch turns that into a null Date instead of failing
            // the whole decode.
            try {
                // The format has no seconds field, so seconds are always 0.
                value = new DateTime(year, month, day, hours, minutes, 0);
            }
            catch { }

            return new ClockMbus4B(value, isSummerTime, aeg);
        }

        public void Encode(byte[] destination, int index) {
            throw new NotSupportedException();
        }
    }
}
