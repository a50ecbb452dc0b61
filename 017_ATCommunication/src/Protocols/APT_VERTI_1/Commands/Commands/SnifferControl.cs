using System;
using AT;
using AT.Communication.Protocols.APT_VERTI_1.Enums;



namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Commands
{

    /// <summary>
    /// Trida pro prikaz SnifferControl.
    /// </summary>
    public class SnifferControl : CommandBase
    {

        #region Public properties

        /// <summary>Specifies command code.</summary>
        public override CommandCodes Code => CommandCodes.SnifferControl;

        /// <summary>
        /// Get: Ridici bity snifferu.
        /// </summary>
        public SnifferConfigFlags SnifferConfig { get; private set; }

        #endregion
        #region Constructor

        /// <summary>
        /// Class constructor.
        /// </summary>
        public SnifferControl()
        {
        }



        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="encodedData">Encoded data.</param>
        public SnifferControl(byte[] encodedData) : base(encodedData)
        {
        }



        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="snifferConfig">Sniffer config.</param>
        public SnifferControl(SnifferConfigFlags snifferConfig)
        {
            SnifferConfig = snifferConfig;
            Encode();
        }



        #endregion
        #region Protected methods

        /// <summary>
        /// Decode encoded data to properties.
        /// </summary>
        /// <param name="encodedData">The encoded data.</param>
        protected override void OnDecode(byte[] encodedData)
        {
            // The payload must hold at least the one flags byte. Any bytes after it are ignored.
            if (encodedData == null) throw new ArgumentNullException(nameof(encodedData));
            if (encodedData.Length == 0) throw new ArgumentOutOfRangeException(nameof(encodedData));

            SnifferConfig = (SnifferConfigFlags) encodedData[0];
        }



        /// <summary>
        /// Encodes command.
        /// </summary>
        /// <returns>Encoded data.</returns>
        protected override byte[] OnEncode()
        {
            // The flag set is sent as a single byte, so it must fit in eight bits.
            return new[] {(byte) SnifferConfig};
        }



        #endregion
    }
}
