using AT.Communication.Protocols.APT_VERTI_1.Enums;
using AT.Communication.Protocols.CommandsData;
using System;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Commands
{
    /// <summary>
    /// APT Sniffer control command
    /// </summary>
    public class SnifferControl : CommandBase
    {
        /// <summary>
        /// ctor
        /// </summary>
        public SnifferControl() { }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="encodedData"></param>
        /// <exception cref="ArgumentNullException"><paramref name="encodedData"/> is <see langword="null"/></exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="encodedData"/> is invalid</exception>
        public SnifferControl(byte[] encodedData) : base(encodedData) { }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="snifferConfig"></param>
        public SnifferControl(SnifferConfigFlags snifferConfig)
        {
            SnifferConfig = snifferConfig;

            Encode();
        }

        /// <summary>
        /// The payload is a single byte holding the configuration flags.
        /// </summary>
        public override CommandCodes Code => CommandCodes.SnifferControl;

        /// <summary>
        /// control flags
        /// </summary>
        public SnifferConfigFlags SnifferConfig { get; private set; }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) throw new ArgumentNullException(nameof(encodedData));
            // Only the first byte is read as flags. Empty input is rejected and extra bytes are
            // ignored.
            if (encodedData.Length == 0) throw new ArgumentOutOfRangeException(nameof(encodedData));

            SnifferConfig = (SnifferConfigFlags)encodedData[0];
        }

        /// <summary>
        /// The flags are cast to one byte, so any flag bits above the low eight are lost.
        /// </summary>
        protected override byte[] OnEncode() => new byte[] { (byte)SnifferConfig };
    }
}
