/*
 * Request with code 32 whose payload is exactly the 8-byte key given to the constructor. The
 * parameterless constructor is used for decoding, where OnDecode stores the received bytes as the
 * key with no length check. OnEncode refuses a missing key or one of the wrong length, so a
 * decoded instance holding other than 8 bytes cannot be encoded again.
 */
using System;
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Requests
{
    public class StartLocalSession : CommandDataRequest<byte>
    {
        private byte[] _nfc;


        public override byte Code 
            => 32;

        /// <summary>
        /// NFC service lock/unlock key. 8B length.
        /// </summary>
        public StartLocalSession (byte[] nfc)
        {
            if (nfc == null) throw new ArgumentNullException(nameof(nfc));
            if (nfc.Length != 8) throw new ArgumentException("nfc has invalid size");

            _nfc = nfc;
        }

        #region ICommandDataCreator<byte> implementation

        public StartLocalSession () {}

        protected override byte[] OnEncode () 
        {
            if (_nfc == null) throw new InvalidOperationException("No NFC key.");
            if (_nfc.Length != 8) throw new InvalidOperationException("Invalid NFC length.");

            // The stored array is returned as it is, not copied.
            return _nfc;
        }

        protected override void OnDecode (byte[] encodedData)
        {
            _nfc = encodedData;
        }

        #endregion
    }
}
