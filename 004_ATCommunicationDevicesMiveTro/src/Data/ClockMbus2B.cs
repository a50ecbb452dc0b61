/*
 * Decodes a two-byte date register into a DateTime with no time part. Day, month and year are
 * packed into bit fields of the two bytes, and encoding throws NotSupportedException.
 */
using AT.Communication.Devices.MiveTro.Registers;
using System;

namespace AT.Communication.Devices.MiveTro.Data {
    public class ClockMbus2B : IRegister {
        int IRegister.DataLength {
            get {
                return 2;
            }
        }

        Registers.Enums.Register IRegister.Register {
            get {
                return Registers.Enums.Register.ClockMbus2B;
            }
        }

        public DateTime Date {
            get;
            private set;
        }

        public ClockMbus2B(DateTime date) {
            this.Date = date;
        }

        public static ClockMbus2B Decode(byte[] encodedData, int index) {
            if (encodedData == null)
                throw new ArgumentNullException("encodedData");
            if (index < 0 || encodedData.Length < index + 2)
                throw new ArgumentException("index");

            // Bajt najmłodszy.
            int value = encodedData[index];
            // Bajt najstarszy.
            byte high = encodedData[index + 1];

            // Datą jest pierwszych 5 bitów najmłodszego bajtu.
            int day = value & 0x1F;

            // Miesiącem jest pierwszy półbajt najstarszego bajtu.
            int month = high & 0x0F;

            // The year's low three bits are the top three bits of the low byte, and its next four
            // bits are the high byte's top nibble shifted down one place, giving 0 to 127.
            // Example: low 0x2F and high 0x12 give day 15, month 2 and year 8 | 1 = 9, which is
            // 2009-02-15.
            value >>= 5;
            int year = ((high >> 1) & 120) | (value);
            year = 2000 + year;

            // An impossible day or month such as 0 is not caught here, unlike in ClockMbus4B and
            // ClockMbus6B, so the DateTime constructor throws ArgumentOutOfRangeException.
            return new ClockMbus2B(new DateTime(year, month, day));
        }

        public void Encode(byte[] destination, int index) {
            throw new NotSupportedException();
        }
    }
}
