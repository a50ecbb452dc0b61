/*
 * Stores an archive date record (date, summer-time flag, aeg) behind IRegister with a fixed 4-byte
 * length, and unpacks the packed 4-byte device clock into a ClockMbus4B; each MemoryDateN subclass
 * only supplies its register tag.
 */
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;
using System;

namespace AT.Communication.Devices.MiveTro.Data.Memory
{
    /// <summary>
    /// Базовый класс для регистров значения архива
    /// </summary>
    public abstract partial class MemoryDateBase : IRegister
    {
        /// <inheritdoc/>
        public abstract Register Register { get; }

        /// <summary>
        /// Fixed at 4 to match the bytes Decode reads; implemented explicitly, so it is reachable
        /// only through IRegister.
        /// </summary>
        int IRegister.DataLength
        {
            get { return 4; }
        }

        /// <summary>
        /// Дата
        /// </summary>
        public DateTime Date { get; }

        /// <summary>
        /// Указывает, задано ли летнее время
        /// </summary>
        public bool IsSummerTime { get; }

        /// <summary>
        /// Аег
        /// </summary>
        public byte Aeg { get; }


        public MemoryDateBase(DateTime value, bool isSummerTime, byte aeg)
        {
            Date = value;
            IsSummerTime = isSummerTime;
            Aeg = aeg;
        }

        /// <summary>
        /// Декодирует значение
        /// </summary>
        /// <param name="encodedData">Данные для декодирования</param>
        /// <param name="index">Смещение</param>
        /// <returns>Декодированные данные</returns>
        public static ClockMbus4B Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException(nameof(encodedData));
            }

            // A negative index or fewer than four bytes from index throws before anything is read.
            if (index < 0 || encodedData.Length < (index + 4))
            {
                throw new ArgumentException(nameof(index));
            }

            int byte1 = encodedData[index];
            byte byte2 = encodedData[index + 1];
            int byte3 = encodedData[index + 2];
            int byte4 = encodedData[index + 3];

            // Only the low 6 bits of byte 1 and the low 5 bits of byte 2 are time; the upper bits
            // hold other fields.
            var minute = byte1 & 0b_11_1111;
            var hour = byte2 & 0b_1_1111;

            var day = byte3 & 0b_1_1111;
            var month = byte4 & 0b_1111;

            var isSummerTime = (byte2 & 0b_1000_0000) != 0;
            var week = (byte)(byte2 & 0b_110_0000);

            // The year is split: bits 5–7 of byte 3 give its low three bits, bits 4–7 of byte 4
            // its bits 3–6. Example: byte3 0x65, byte4 0x23 give day 5, month 3, year 16 | 3 = 19
            // added to 2000.
            byte3 >>= 0b_101;
            byte4 >>= 0b_1;

            byte3 &= 0b_0111;
            byte4 &= 0b_0111_1000;
            var year = byte4 | byte3;
            year = 2000 + year;

            // DateTime throws ArgumentOutOfRangeException on month 0 or above 12, day 0, hour
            // above 23 or minute above 59; seconds are 0.
            return new ClockMbus4B(new DateTime(year, month, day, hour, minute, 0), isSummerTime, week);
        }
    }
}
