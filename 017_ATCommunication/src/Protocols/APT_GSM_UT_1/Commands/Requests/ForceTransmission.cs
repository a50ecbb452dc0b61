/*
 * Request whose only field is a numeric access code, carried as two BCD bytes. The code is set
 * only by decoding, so an instance built without data encodes zero.
 */
using System;
using System.Text;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Requests
{
    public class ForceTransmission : CommandDataRequest<byte>
    {
        public ForceTransmission()
        {
        }

        public ForceTransmission(byte[] encodedData)
        {
            Decode(encodedData);
        }

        public override byte Code
        {
            get { return CommandCodes.ForceTransmission; }
        }

        public ushort AccessCode { get; private set; }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) throw new ArgumentNullException("encodedData");
            // Exactly two bytes are accepted; anything else throws.
            if (encodedData.Length != 2) throw new ArgumentNullException("encodedData");

            AccessCode = Bcd.ToUInt16(encodedData, 0, 2, true);
        }

        protected override byte[] OnEncode()
        {
            // Two BCD bytes hold at most four decimal digits, so 9999 is the largest code that can
            // be encoded.
            if (AccessCode > 9999) throw new InvalidOperationException("encodedData");

            return Bcd.GetBytes(AccessCode, true, 0x02);
        }
    }
}
