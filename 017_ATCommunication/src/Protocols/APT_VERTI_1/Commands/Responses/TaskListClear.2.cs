using AT.Communication.Protocols.APT_VERTI_1.Enums;
using System;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Responses
{
    /// <summary>
    /// APT Clear task list response
    /// </summary>
    public class TaskListClear : ResponseBase
    {
        /// <summary>
        /// ctor
        /// </summary>
        public TaskListClear() { }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="statusCode"></param>
        public TaskListClear(StatusCodes statusCode) : base(statusCode) { }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="encodedData"></param>
        /// <exception cref="ArgumentNullException"><paramref name="encodedData"/> is <see langword="null"/></exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="encodedData"/> is invalid</exception>
        public TaskListClear(byte[] encodedData) : base(encodedData) { }

        /// <summary>
        /// This reply is only a status byte, using the ResponseBase single-byte coding.
        /// </summary>
        public override CommandCodes Code => CommandCodes.TaskListClear;
    }
}
