/*
 * Reports the result of adding a task, with the new task's id on success. A success payload is 3
 * bytes: the status, then the 16-bit task id. An error payload is the status byte alone.
 */
using AT.Communication.Protocols.APT_VERTI_1.Enums;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Responses
{
    /// <summary>
    /// APT task add response
    /// </summary>
    public class TaskListAdd : ResponseBase
    {
        /// <summary>
        /// ctor
        /// </summary>
        public TaskListAdd() { }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="statusCode"></param>
        /// <param name="taskId"></param>
        public TaskListAdd(StatusCodes statusCode, ushort taskId)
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
        public TaskListAdd(byte[] encodedData) : base(encodedData) { }

        public override CommandCodes Code => CommandCodes.TaskListAdd;

        /// <summary>
        /// task id
        /// </summary>
        public ushort? TaskId { get; private set; }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) throw new ArgumentNullException(nameof(encodedData));
            // Input shorter than 3 bytes is read as an error response. For example, [0x05] gives
            // status 5 with TaskId left null, while [0x00] or an empty array throws.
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
            // Any status other than NoExceptionFound encodes as the single status byte, and TaskId
            // is dropped.
            if (StatusCode != StatusCodes.NoExceptionFound)
            {
                return base.OnEncode();
            }

            var payload = new byte[3];
            payload[0] = (byte)StatusCode;
            // With no task id, indexes 1 and 2 stay zero.
            if (TaskId.HasValue)
                TaskId.Value.GetBytes(true, payload, 1);

            return payload;
        }
    }
}
