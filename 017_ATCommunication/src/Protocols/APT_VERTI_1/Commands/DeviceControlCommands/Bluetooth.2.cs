using System;
using AT.Communication.Protocols.APT_VERTI_1.Enums;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.DeviceControlCommands
{
    /// <summary>
    /// Включить bluetooth.
    /// </summary>
    public class Bluetooth : DeviceControlCommandBase
    {
        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        public Bluetooth()
        {
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        /// <param name="isOn">Состояние включения.</param>
        public Bluetooth(bool isOn)
        {
            // Set before Encode, which writes the state as one byte.
            IsOn = isOn;
            Encode();
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        /// <param name="encodedData">Закодированный массив данных.</param>
        public Bluetooth(byte[] encodedData) : base(encodedData) { }

        /// <summary>
        /// Состояние включения.
        /// </summary>
        public bool IsOn { get; private set; }

        /// <summary>
        /// Код команды.
        /// </summary>
        public override Enums.DeviceControlCommands Code { get { return Enums.DeviceControlCommands.Bluetooth; } }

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
            IsOn = encodedData[0] != 0;
        }

        /// <summary>
        /// Позволяет закодировать объект в массив байт.
        /// </summary>
        /// <returns>Массив байт - закодированный объект.</returns>
        protected override byte[] OnEncode()
        {
            // The cast keeps only the low byte, so on is sent as 0x01 and off as 0x00; decoding
            // treats any nonzero byte as on.
            return new[] { (byte)(IsOn? 0x0101:0x0000) };
        }
    }
}
