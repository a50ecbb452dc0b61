using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;
using System;

namespace AT.Communication.Devices.MiveTro.Data
{
    /// <summary>
    /// Представляет данные для регистра режима работы
    /// </summary>
    public class WorkMode : IRegister
    {
        /// <summary>
        /// The whole mode is carried in a single byte.
        /// </summary>
        int IRegister.DataLength
        {
            get { return 1; }
        }

        Register IRegister.Register
        {
            get { return Register.WorkMode; }
        }

        /// <summary>
        /// Значение
        /// </summary>
        public Enums.WorkMode Value { get; }


        public WorkMode(Enums.WorkMode value)
        {
            Value = value;
        }

        /// <summary>
        /// Кодирует данные для отправки на устройство
        /// </summary>
        /// <param name="destination">Назначение</param>
        /// <param name="index">Смещение</param>
        void IRegister.Encode(byte[] destination, int index)
        {
            if (index >= destination.Length)
            {
                throw new ArgumentException(nameof(index));
            }

            // The enum's underlying number is cast straight to a byte. Renumbering the enum
            // therefore changes what the device receives.
            destination[index] = (byte)Value;
        }
    }
}
