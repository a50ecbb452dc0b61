/*
 * Request carrying a JadUrl as a zero-terminated string, or an empty payload when no URL is set.
 */
using System;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_VERTI_2.Commands.Commands
{
    public class UpdateFirmware : CommandDataRequest<CommandCodes>
    {
        #region Constructors

        public UpdateFirmware()
        {
        }

        public UpdateFirmware(byte[] encodedData)
        {
            Decode(encodedData);
        }

        public UpdateFirmware(string jadUrl)
        {
            JadUrl = jadUrl;
            Encode();
        }

        #endregion

        #region Properties

        public string JadUrl { get; private set; }

        public override CommandCodes Code { get { return CommandCodes.UpdateFirmware; } }

        #endregion

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) throw new ArgumentNullException("encodedData");
            // An empty payload is accepted and leaves JadUrl null.
            if (encodedData.Length == 0) return;

            int pointer = Array.IndexOf(encodedData, (byte)0);
            if (pointer < 0) throw new FormatException("No 0 at the end of a string");

            // Only the characters before the first zero are kept, and anything after it is
            // ignored.
            JadUrl = BitConverterExtension.ToAsciiString(encodedData, 0, pointer);
        }

        protected override byte[] OnEncode()
        {
            // A null URL gives an empty payload, which matches the empty-payload case in OnDecode.
            if (JadUrl == null) return ArrayExtension.Empty;

            // The one extra byte stays zero and is the terminator that OnDecode searches for.
            byte[] result = new byte[JadUrl.Length + 1];
            BitConverterExtension.GetBytes(JadUrl, 0, JadUrl.Length, result, 0);
            return result;
        }
    }
}
