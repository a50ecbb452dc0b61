/*
 * Request with code 41 whose payload is a single byte holding the ServerType value, which must be
 * 1 to 3. The ServerType constructor encodes at once and the byte-array constructor decodes at
 * once, so an out-of-range value throws during construction. Example: {2} decodes to
 * (ServerType)2, while {0} or {4} throw ArgumentOutOfRangeException.
 */
using System;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data;

namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Requests
{
    public class TestCommSettings : CommandDataRequest<byte>
    {
        #region Constructors

        public TestCommSettings ()
        {
        }

        public TestCommSettings (ServerType serverNumber)
        {
            ServerNumber = serverNumber;
            // Encoding here makes an invalid server number fail in the constructor rather than
            // later when the frame is sent.
            Encode();
        }

        public TestCommSettings (byte[] encodedData)
        {
            Decode(encodedData);
        }

        #endregion

        public override byte Code => 41;

        public ServerType ServerNumber
        {
            get; private set;
        }

        /// <summary>
        /// Pokudy prijaty frame neni rozpoznan jako validni, mela by se vyhodit vyjimka.
        /// </summary>
        /// <param name="encodedData">Encoded data.</param>
        protected override void OnDecode (byte[] encodedData)
        {
            if (encodedData == null) throw new ArgumentNullException(nameof(encodedData));
            // Only the first byte is read; any further bytes are ignored.
            if (encodedData.Length < 1) throw new ArgumentOutOfRangeException(nameof(encodedData));
            if (encodedData[0] < 1 || encodedData[0] > 3) throw new ArgumentOutOfRangeException(nameof(encodedData), string.Format("Value {0} is not allowed.", encodedData[0]));

            ServerNumber = (ServerType)encodedData[0];
        }

        protected override byte[] OnEncode ()
        {
            // The same 1 to 3 range as decoding, checked on the cast byte, e.g. (ServerType)5
            // throws InvalidOperationException.
            if ((byte)ServerNumber < 1 || (byte)ServerNumber > 3) throw new InvalidOperationException(string.Format("Value {0} is not allowed.", ServerNumber));

            return new byte[] {
                (byte)ServerNumber
            };
        }

    }
}
