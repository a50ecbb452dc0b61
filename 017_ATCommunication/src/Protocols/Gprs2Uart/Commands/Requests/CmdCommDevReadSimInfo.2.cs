/*
 * Builds the payload of the SIM-info request from optional text of up to 15 characters. Without
 * text the payload is empty. With text it is a 16-byte zero-filled block that starts with the
 * text's bytes.
 */
using System;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Gprs2Uart.Commands.Requests
{
    public class CmdCommDevReadSimInfo : CommandDataRequest<CommandCodes>
    {
        public string Text { get; private set; }

        public CmdCommDevReadSimInfo()
        {
        }

        public CmdCommDevReadSimInfo(string text)
        {
            if (text.Length > 15)
            {
                throw new ArgumentException("Text lenght is too long.");
            }

            Text = text;
        }

        public override CommandCodes Code
        {
            get { return CommandCodes.CmdCommDevReadSimInfo; }
        }

        protected override byte[] OnEncode()
        {
            // Text is null when the parameterless constructor was used, giving a request with no
            // payload.
            if (Text == null)
            {
                return ArrayExtension.Empty;
            }

            if (Text != null && Text.Length > 15)
            {
                throw new ArgumentException("Text lenght is incorrect");
            }

            // Example: "ABC" gives 16 bytes, the text's bytes first and zeros up to the end.
            var bytes = new byte[16];
            var txtBytes = BitConverterExtension.GetBytes(Text);

            Array.Copy(txtBytes, bytes, txtBytes.Length);

            return bytes;
        }
    }
}
