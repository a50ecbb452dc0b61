/*
 * Request that starts a local session with an eight-byte NFC value. Encoding checks the value's
 * length.
 */
using System;
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Requests
{
    public class StartLocalSession : CommandDataRequest<byte>
    {
        private const byte NfcLength = 0x08;

        /// <summary>
        /// Holds the caller's array itself, so later changes the caller makes to it show up in the
        /// encoded data.
        /// </summary>
        private byte[] _nfc;

        public override byte Code
        {
            get { return CommandCodes.StartLocalSession; }
        }

        public StartLocalSession(byte[] nfc)
        {
            if (nfc == null) throw new ArgumentNullException("nfc");
            if (nfc.Length != NfcLength) throw new ArgumentException("nfc has invalid size");

            _nfc = nfc;
        }

        public StartLocalSession()
        {
        }

        protected override byte[] OnEncode()
        {
            if (_nfc == null) throw new InvalidOperationException("No NFC key.");
            if (_nfc.Length != NfcLength) throw new InvalidOperationException("Invalid NFC length.");

            // Returns the stored array itself rather than a copy.
            return _nfc;
        }

        protected override void OnDecode(byte[] encodedData)
        {
            // Decode stores the payload as it is, with no length check; only the next encode
            // checks it.
            _nfc = encodedData;
        }
    }
}
