using System;
using System.Text;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Requests
{
    /// <summary>
    /// Смена пинкода сим карты.
    /// </summary>
    public class ChangeSimPin:CommandDataRequest<byte>
    {
        /// <summary>
        /// Nine characters, checked in the constructor.
        /// </summary>
        private string _newPin;

        /// <summary>
        ///     Код команды.
        /// </summary>
        public override byte Code
        {
            get { return CommandCodes.ChangeSimPin; }
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        /// <param name="newPin">Новый пинкод.</param>
        public ChangeSimPin(string newPin)
        {
            if (newPin == null) { throw new ArgumentNullException("newPin"); }
            // Exactly nine characters are required to match the nine bytes read by OnDecode.
            if (newPin.Length != 9) { throw new ArgumentException("newPin has invalid length"); }
            _newPin = newPin;
        }


        /// <summary>
        /// Reads the first nine bytes as UTF-8; any extra bytes are ignored.
        /// </summary>
        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) { throw new ArgumentNullException("encodedData"); }
            if (encodedData.Length < 9) { throw new ArgumentOutOfRangeException("encodedData"); }
            _newPin = Encoding.UTF8.GetString(encodedData, 0, 9);
        }

        /// <summary>
        /// Позволяет закодировать объект в массив байт.
        /// </summary>
        /// <returns>Массив байт - закодированный объект.</returns>
        protected override byte[] OnEncode()
        {
            // The string is turned into bytes by BitConverterExtension, while decoding uses UTF-8.
            return BitConverterExtension.GetBytes(_newPin);
        }
    }
}
