using AT.Communication.Protocols.APT_VERTI_1.Enums;
using System;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Responses
{
    /// <summary>
    /// APT Write register response
    /// </summary>
    public class WriteRegister : ResponseBase
    {
        #region ctor
        /// <summary>
        /// ctor
        /// </summary>
        public WriteRegister() { }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="encodedData"></param>
        /// <exception cref="ArgumentNullException"><paramref name="encodedData"/> is <see langword="null"/></exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="encodedData"/> is invalid</exception>
        public WriteRegister(byte[] encodedData) : base(encodedData) { }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="statusCode"></param>
        public WriteRegister(StatusCodes statusCode) : base(statusCode) { }
        #endregion

        /// <summary>
        /// This reply is only a status byte, using the ResponseBase single-byte coding.
        /// </summary>
        public override CommandCodes Code => CommandCodes.WriteRegister;
    }
}
