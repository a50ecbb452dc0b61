using AT.Communication.Protocols.APT_VERTI_1.Enums;
using System;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Responses
{
    /// <summary>
    /// APT Clear register response
    /// </summary>
    public class ClearRegister : ResponseBase
    {
        #region ctor
        /// <summary>
        /// ctor
        /// </summary>
        public ClearRegister() { }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="statusCode"></param>
        public ClearRegister(StatusCodes statusCode) : base(statusCode) { }
        #endregion

        #region ctor Decode
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="encodedData"></param>
        /// <exception cref="ArgumentNullException"><paramref name="encodedData"/> is <see langword="null"/></exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="encodedData"/> is invalid</exception>
        public ClearRegister(byte[] encodedData) : base(encodedData) { }
        #endregion

        #region implementation
        /// <summary>
        /// This class has no body beyond the status byte. Decoding and encoding come from
        /// ResponseBase as a single status byte.
        /// </summary>
        public override CommandCodes Code => CommandCodes.ClearRegister;
        #endregion
    }
}
