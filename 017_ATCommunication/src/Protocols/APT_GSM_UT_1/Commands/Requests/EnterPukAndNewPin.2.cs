/*
 * Builds the request that sends a PUK code and a new PIN, each exactly nine characters. Encoding
 * writes the PUK bytes and then the PIN bytes. Decoding reads them back from two fixed nine-byte
 * UTF-8 slices.
 */
using System;
using System.Text;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Requests
{
    /// <summary>
    /// Ввод пинкода симкарт при первом включении..
    /// </summary>
    public class EnterPukAndNewPin:CommandDataRequest<byte>
    {
        /// <summary>
        /// Both codes are set either by the constructor or by OnDecode, and OnEncode reads them.
        /// </summary>
        private string _puk;
        private string _newPin;

        /// <summary>
        /// Код команды.
        /// </summary>
        public override byte Code { get { return CommandCodes.EnterPukAndNewPin; } }

        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        /// <param name="puk">PUK-код.</param>
        /// <param name="newPin">Новый пинкод.</param>
        public EnterPukAndNewPin(string puk, string newPin)
        {
            // The null checks run before the length checks, so a null argument gives
            // ArgumentNullException and not a NullReferenceException.
            if (puk == null) { throw new ArgumentNullException("puk"); }
            if (newPin == null) { throw new ArgumentNullException("newPin"); }
            if (puk.Length != 9) { throw new ArgumentException("puk has invalid length"); }
            if (newPin.Length != 9) { throw new ArgumentException("newPin has invalid length"); }
            _puk = puk;
            _newPin = newPin;
        }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) { throw new ArgumentNullException("encodedData"); }
            // The payload holds 9 bytes of PUK plus 9 bytes of PIN, so at least 18 bytes are
            // needed. Any bytes after offset 17 are ignored.
            if (encodedData.Length < 18) { throw new ArgumentOutOfRangeException("encodedData"); }
            _puk = Encoding.UTF8.GetString(encodedData, 0, 9);
            // The PIN starts at offset 9, right after the PUK.
            _newPin = Encoding.UTF8.GetString(encodedData, 9, 9);
        }

        /// <summary>
        /// Позволяет закодировать объект в массив байт.
        /// </summary>
        /// <returns>Массив байт - закодированный объект.</returns>
        protected override byte[] OnEncode()
        {
            var pukBytes = BitConverterExtension.GetBytes(_puk);
            var newPinBytes = BitConverterExtension.GetBytes(_newPin);
            // The PUK goes first and the PIN second, the same order OnDecode reads them in.
            return pukBytes.Merge(newPinBytes);
        }
    }
}
