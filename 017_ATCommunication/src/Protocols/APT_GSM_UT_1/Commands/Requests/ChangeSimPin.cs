/*
 * Builds and parses the request that sets a new SIM PIN, held as a string of exactly nine
 * characters.
 */
using System;
using System.Text;


using Apt.Utils.Conversion;



namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Requests
{
    public class ChangeSimPin : CommandsData.CommandDataRequest<byte>
    {

        #region Public properties

        public override byte Code { get { return CommandCodes.ChangeSimPin; } }

        #endregion
        #region Private fields

        private string _newPin; // Novy PIN

        #endregion
        #region Constructors

        public ChangeSimPin(string newPin)
        {
            if (newPin == null) throw new ArgumentNullException("newPin");
            // Exactly nine characters are required, and OnDecode likewise reads nine bytes, so
            // both directions use a fixed-width PIN field.
            if (newPin.Length != 9) throw new ArgumentException("newPin has invalid length");

            _newPin = newPin;
        }

        #endregion
        #region Protected methods

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) throw new ArgumentNullException(nameof(encodedData));
            if (encodedData.Length < 9) throw new ArgumentOutOfRangeException(nameof(encodedData));

            // Only the first nine bytes are read as UTF-8, and any bytes after them are ignored.
            _newPin = Encoding.UTF8.GetString(encodedData, 0, 9);
        }



        protected override byte[] OnEncode()
        {
            // Encoding goes through the shared conversion helper rather than Encoding.UTF8, which
            // OnDecode uses.
            return Apt.Utils.Conversion.BitConverterExtension.GetBytes(_newPin);
        }


        #endregion
    }
}
