/*
 * Carries a block of flash programming data of at most 1024 bytes and turns it into a fixed-size
 * payload. On encode the block is zero-padded to exactly 1024 bytes. On decode the received
 * payload is kept as it arrives, so a padded block stays padded.
 */
using System;
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.Gprs2Uart.Commands.Requests
{
    public class CmdCommDevProgFlash : CommandDataRequest<CommandCodes>
    {
        public byte[] ProgData { get; private set; }

        public CmdCommDevProgFlash(byte[] dataToProg)
        {
            if (dataToProg.Length > 1024)
            {
                throw new ArgumentException("Data length is too long");
            }

            ProgData = dataToProg;
        }

        /// <summary>
        /// Parameterless form used by Frame when decoding; ProgData stays null until a payload is
        /// decoded.
        /// </summary>
        public CmdCommDevProgFlash()
        {
        }

        public override CommandCodes Code
        {
            get { return CommandCodes.CmdCommDevProgFlash; }
        }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException("encodedData");
            }

            if (encodedData.Length > 1024)
            {
                throw new ArgumentException("Data lenght is incorrect");
            }

            ProgData = encodedData;
        }

        protected override byte[] OnEncode()
        {
            // An instance built with the parameterless constructor and never decoded has no data
            // and cannot be encoded.
            if (ProgData == null)
            {
                throw new ArgumentException("ProgData is null");
            }

            if (ProgData.Length > 1024)
            {
                throw new ArgumentException("Data length is too long");
            }

            // Example: a 300-byte block yields a 1024-byte payload whose bytes 300 to 1023 are
            // zero.
            var bytes = new byte[1024];
            Array.Copy(ProgData, bytes, ProgData.Length);
            return bytes;
        }
    }
}
