/*
 * Stores one archive volume as a 32-bit value behind IRegister and converts it to and from four
 * bytes; each MemoryVolumeN subclass only supplies its register tag.
 */
using Apt.Utils.Conversion;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;
using System;

namespace AT.Communication.Devices.MiveTro.Data.Memory
{
    /// <summary>
    /// Базовый класс для регистров объема ХВС архива
    /// </summary>
    public abstract class MemoryVolumeBase : IRegister
    {
        /// <inheritdoc/>
        public abstract Register Register { get; }

        /// <summary>
        /// Fixed at 4, the size Decode reads and Encode writes.
        /// </summary>
        int IRegister.DataLength
        {
            get { return 4; }
        }

        /// <summary>
        /// Значение
        /// </summary>
        public uint Value { get; }


        public MemoryVolumeBase(uint value)
        {
            Value = value;
        }

        /// <summary>
        /// Декодирует значение
        /// </summary>
        /// <param name="encodedData">Данные для декодирования</param>
        /// <param name="index">Смещение</param>
        /// <returns>Декодированные данные</returns>
        public static Volume Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException(nameof(encodedData));
            }

            // Example: index 6 needs an array of at least 10 bytes, otherwise ArgumentException.
            if (index < 0 || encodedData.Length < (index + 4))
            {
                throw new ArgumentException(nameof(index));
            }

            // The same flag is passed as in Encode, so both directions use one byte order.
            return new Volume(BitConverterExtension.ToUInt32(encodedData, index, true));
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

            // Checked before writing, so a short buffer is left untouched.
            if (index < 0 || destination.Length < (index + 4))
            {
                throw new ArgumentException(nameof(index));
            }

            BitConverterExtension.GetBytes(Value, true, destination, index);
        }
    }
}
