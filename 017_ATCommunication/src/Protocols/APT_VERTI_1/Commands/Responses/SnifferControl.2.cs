using AT.Communication.Protocols.APT_VERTI_1.Enums;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Responses
{
    /// <summary>
    /// APT Sniffer control response
    /// </summary>
    public class SnifferControl : ResponseBase
    {
        /// <summary>
        /// ctor
        /// </summary>
        public SnifferControl() { }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="statusCode"></param>
        public SnifferControl(StatusCodes statusCode) : base(statusCode) { }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="encodedData"></param>
        public SnifferControl(byte[] encodedData) : base(encodedData) { }

        /// <summary>
        /// This reply is only a status byte and uses the ResponseBase single-byte coding.
        /// </summary>
        public override CommandCodes Code => CommandCodes.SnifferControl;
    }
}
