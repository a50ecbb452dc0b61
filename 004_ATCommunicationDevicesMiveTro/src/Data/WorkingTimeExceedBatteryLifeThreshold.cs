/*
 * Wraps the 16-bit battery working-time threshold as a 2-byte IRegister, with static Decode
 * building an instance from bytes and Encode writing Value back with the same byte-order flag.
 */
using Apt.Utils.Conversion;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;
using System;

namespace AT.Communication.Devices.MiveTro.Data
{
    /// <summary>
    /// Представляет данные для порога ресурса батареи по времени работы
    /// </summary>
    public class WorkingTimeExceedBatteryLifeThreshold : IRegister
    {
        /// <summary>
        /// 2 bytes, the width of the ushort Value.
        /// </summary>
        int IRegister.DataLength
        {
            get { return 2; }
        }

        Register IRegister.Register
        {
            get { return Register.WorkingTimeExceedBatteryLifeThreshold; }
        }

        /// <summary>
        /// Значение
        /// </summary>
        public ushort Value { get; }


        /// <summary>
        /// Any ushort is accepted, 0 through 65535.
        /// </summary>
        public WorkingTimeExceedBatteryLifeThreshold(ushort value)
        {
            Value = value;
        }

        /// <summary>
        /// Декодирует значение
        /// </summary>
        /// <param name="encodedData">Данные для декодирования</param>
        /// <param name="index">Смещение</param>
        /// <returns>Декодированные данные</returns>
        public static WorkingTimeExceedBatteryLifeThreshold Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException(nameof(encodedData));
            }

            // Example: index 5 needs at least 7 bytes; a negative index or shorter array throws
            // ArgumentException.
            if (index < 0 || encodedData.Length < (index + 2))
            {
                throw new ArgumentException(nameof(index));
            }

            // Reads the two bytes at index and index + 1 with the same flag Encode uses, so a
            // decoded value encodes back to the same bytes.
            return new WorkingTimeExceedBatteryLifeThreshold(BitConverterExtension.ToUInt16(encodedData, index, true));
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

            // Same bounds rule as Decode; checked before writing, so a short buffer is left
            // untouched.
            if (index < 0 || destination.Length < (index + 2))
            {
                throw new ArgumentException(nameof(index));
            }

            // Writes exactly two bytes at index; bytes around them stay as they were.
            BitConverterExtension.GetBytes(Value, true, destination, index);
        }
    }
}
