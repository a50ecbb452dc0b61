/*
 * Request that carries a PUK and a new PIN. Each is a nine-character string, and they are joined
 * in PUK-then-PIN order.
 */
using System;
using System.Text;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Requests
{
    public class EnterPukAndNewPin : CommandDataRequest<byte>
    {
        private string
            _puk,
            _newPin;

        public override byte Code
        {
            get { return CommandCodes.EnterPukAndNewPin; }
        }

        public EnterPukAndNewPin(string puk, string newPin)
        {
            if (puk == null) throw new ArgumentNullException("puk");
            if (newPin == null) throw new ArgumentNullException("newPin");

            // Lengths are counted in characters; the byte length of the encoded data depends on
            // the GetBytes extension.
            if (puk.Length != 9) throw new ArgumentException("puk has invalid length");
            if (newPin.Length != 9) throw new ArgumentException("newPin has invalid length");

            _puk = puk;
            _newPin = newPin;
        }

        /// <summary>
        /// Needs at least 18 bytes: bytes 0–8 are read as the PUK and bytes 9–17 as the new PIN,
        /// both UTF-8; any further bytes are ignored.
        /// </summary>
        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) throw new ArgumentNullException("encodedData");
            if (encodedData.Length < 18) throw new ArgumentOutOfRangeException("encodedData");

            _puk = Encoding.UTF8.GetString(encodedData, 0x00, 9);
            _newPin = Encoding.UTF8.GetString(encodedData, 0x09, 9);
        }

        /// <summary>
        /// The PUK bytes are followed by the new PIN bytes, which mirrors the field order OnDecode
        /// reads.
        /// </summary>
        protected override byte[] OnEncode()
        {
            var pukData = _puk.GetBytes();
            var newPinData = _newPin.GetBytes();

            return pukData.Merge(newPinData);
        }
    }
}
