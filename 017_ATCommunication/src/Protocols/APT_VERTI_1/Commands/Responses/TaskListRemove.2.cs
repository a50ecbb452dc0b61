/*
 * Reports the result of removing a task. On success the payload is 3 bytes: the status followed by
 * the 16-bit task id. An error response is the status byte alone.
 */
using AT.Communication.Protocols.APT_VERTI_1.Enums;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Responses
{
    /// <summary>
    /// APT Task remove response
    /// </summary>
    public class TaskListRemove : ResponseBase
    {
        /// <summary>
        /// ctor
        /// </summary>
        public TaskListRemove() { }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="statusCode"></param>
        /// <param name="taskId"></param>
        public TaskListRemove(StatusCodes statusCode, ushort taskId)
        {
            StatusCode = statusCode;
            TaskId = taskId;

            Encode();
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="encodedData"></param>
        /// <exception cref="ArgumentNullException"><paramref name="encodedData"/> is <see langword="null"/></exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="encodedData"/> is invalid</exception>
        public TaskListRemove(byte[] encodedData) : base(encodedData) { }

        public override CommandCodes Code => CommandCodes.TaskListRemove;

        /// <summary>
        /// task id
        /// </summary>
        public ushort? TaskId { get; private set; }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) throw new ArgumentNullException(nameof(encodedData));
            // Shorter input is treated as an error response, so the first byte must be a non-zero
            // status and TaskId stays null. For example, [0x03] decodes to status 3.
            if (encodedData.Length < 3)
            {
                DecodeErrorCode(encodedData);
                return;
            }

            StatusCode = (StatusCodes)encodedData[0];
            TaskId = encodedData.ToUInt16(1, true);
        }

        protected override byte[] OnEncode()
        {
            // An error status encodes as one byte, so the task id is written only for a success
            // status.
            if (StatusCode != StatusCodes.NoExceptionFound)
            {
                return base.OnEncode();
            }

            var payload = new byte[3];
            // The task id goes to indexes 1 and 2, using the same byte order flag that OnDecode
            // reads with.
            payload[0] = (byte)StatusCode; TaskId.Value.GetBytes(true, payload, 1);

            return payload;
        }
    }
}
