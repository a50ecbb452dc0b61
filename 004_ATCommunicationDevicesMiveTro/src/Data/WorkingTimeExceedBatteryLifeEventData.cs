/*
 * Pairs a 3-byte RtcClock3B first-occurrence time with a 4-byte duration into the 7-byte
 * battery-life event register, decoding and encoding in the same order: clock first, duration at
 * offset 3.
 */
using Apt.Utils.Conversion;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;
using System;

namespace AT.Communication.Devices.MiveTro.Data
{
    /// <summary>
    /// Представляет данные о событии превышения ресурса
    /// батареи по времени работы
    /// </summary>
    public class WorkingTimeExceedBatteryLifeEventData : IRegister
    {
        /// <summary>
        /// 7 bytes: 3 for the RtcClock3B time plus 4 for the duration.
        /// </summary>
        int IRegister.DataLength
        {
            get { return 7; }
        }

        Register IRegister.Register
        {
            get { return Register.WorkingTimeExceedBatteryLifeEvent; }
        }

        /// <summary>
        /// Продолжительность
        /// </summary>
        public uint Duration { get; }

        /// <summary>
        /// Время первой активации
        /// </summary>
        public RtcClock3B FirstOccurrence { get; }


        public WorkingTimeExceedBatteryLifeEventData(RtcClock3B firstOccurrence, uint duration)
        {
            // A null clock is rejected here, so Encode can call FirstOccurrence.Encode without a
            // null check.
            FirstOccurrence = firstOccurrence
                ?? throw new ArgumentNullException(nameof(firstOccurrence));

            Duration = duration;
        }

        /// <summary>
        /// Декодирует значение
        /// </summary>
        /// <param name="encodedData">Данные для декодирования</param>
        /// <param name="index">Смещение</param>
        /// <returns>Декодированные данные</returns>
        public static WorkingTimeExceedBatteryLifeEventData Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException(nameof(encodedData));
            }

            if (index < 0 || encodedData.Length < (index + 6))
            {
                throw new ArgumentException(nameof(index));
            }

            // The clock comes first; its own Decode reads the three bytes starting at index.
            var firstOccurrence = RtcClock3B.Decode(encodedData, index);
            // The duration starts after the clock. Example: index 10 puts the clock in bytes 10–12
            // and the duration in bytes 13–16.
            var duration = BitConverterExtension.ToUInt32(encodedData, index + 3, 4, true);

            return new WorkingTimeExceedBatteryLifeEventData(firstOccurrence, duration);
        }

        /// <summary>
        /// Кодирует данные для отправки на устройство
        /// </summary>
        /// <param name="destination">Назначение</param>
        /// <param name="index">Смещение</param>
        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
            {
                throw new ArgumentNullException(nameof(destination));
            }

            // Requires the full 7 bytes from index before writing either part.
            if (index < 0 || destination.Length < (index + 7))
            {
                throw new ArgumentException(nameof(index));
            }

            FirstOccurrence.Encode(destination, index);
            // Written after the clock at the same offset 3 Decode reads from, with the same
            // byte-order flag.
            BitConverterExtension.GetBytes(Duration, 4, true, destination, index + 3);
        }
    }
}
