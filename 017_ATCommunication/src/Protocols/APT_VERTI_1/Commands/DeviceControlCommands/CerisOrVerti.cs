using System;
using AT.Communication.Protocols.APT_VERTI_1.Enums;
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.DeviceControlCommands
{
    /// <summary>
    /// СЕРИС или ВЕРТИ.
    /// </summary>
    public class CerisOrVerti : DeviceControlCommandBase
    {
        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        public CerisOrVerti()
        {
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        /// <param name="encodedData">Закодированный массив данных.</param>
        public CerisOrVerti(byte[] encodedData) :base(encodedData)
        {
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        /// <param name="deviceMode">Режим.</param>
        public CerisOrVerti(DeviceModes deviceMode)
        {
            // Set before Encode, which writes the mode as a single byte.
            DeviceMode = deviceMode;
            Encode();
        }

        /// <summary>
        /// Режим.
        /// </summary>
        public DeviceModes DeviceMode { get; private set; }

        /// <summary>
        /// Код команды.
        /// </summary>
        public override Enums.DeviceControlCommands Code { get { return Enums.DeviceControlCommands.AppSelect; } }

        /// <summary>
        /// Позволяет разбирать полученную команду в обьект.
        /// </summary>
        /// <param name="encodedData">Закодированный массив байт.</param>
        /// <exception cref="ArgumentOutOfRangeException"> массив неправильной длины</exception>
        /// <exception cref="ArgumentNullException">Пустой массив.</exception>
        protected override void OnDecode(byte[] encodedData)
        {
            // Проверка входных данных.
            if (encodedData == null) { throw new ArgumentNullException("encodedData"); }

            // Минимальная длина = 1
            if (encodedData.Length == 0) { throw new ArgumentOutOfRangeException("encodedData"); }

            //Разбор.
            DeviceMode = (DeviceModes) encodedData[0];
        }

        /// <summary>
        /// Позволяет закодировать объект в массив байт.
        /// </summary>
        /// <returns>Массив байт - закодированный объект.</returns>
        protected override byte[] OnEncode()
        {
            // The mode travels as one byte, so enum values above 255 would be truncated.
            return new[] {(byte) DeviceMode};
        }
    }
}
