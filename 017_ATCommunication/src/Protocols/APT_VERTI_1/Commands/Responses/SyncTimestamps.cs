using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Enums;
using AT.Communication.Protocols.APT_VERTI_1.Enums;
using AT.Communication.Registers;
using System;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Responses
{
    /// <summary>
    /// APT Timestamp synchronization response
    /// </summary>
    public class SyncTimestamps : ResponseBase
    {
        /// <summary>
        /// ctor
        /// </summary>
        public SyncTimestamps() { }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="statusCode"></param>
        public SyncTimestamps(StatusCodes statusCode) : base(statusCode) { }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="encodedData"></param>
        /// <exception cref="ArgumentNullException"><paramref name="encodedData"/> is <see langword="null"/></exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="encodedData"/> is invalid</exception>
        public SyncTimestamps(byte[] encodedData) : base(encodedData) { }

        /// <summary>
        /// This reply is only a status byte, using the ResponseBase single-byte coding.
        /// </summary>
        public override CommandCodes Code => CommandCodes.SyncTimestamps;
    }
}
