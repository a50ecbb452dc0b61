/*
 * Reports the state of one task. A success payload is 11 bytes: the status at index 0 and the task
 * id at 1 and 2. After them come the task's flags at 3, OverlayAcc at 4, RetryNumber at 5, the
 * task's own status code at 6, and a 32-bit ElapsedTime at 7 to 10. An error response is only the
 * status byte, and decoding one leaves TaskId and TaskStatus null.
 */
using AT.Communication.Protocols.APT_VERTI_1.Enums;
using AT.Communication.Protocols.APT_VERTI_1.Structs;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Responses
{
    /// <summary>
    /// APT task status response
    /// </summary>
    public class TaskListStatus : ResponseBase
    {
        /// <summary>
        /// ctor
        /// </summary>
        public TaskListStatus() { }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="statusCode"></param>
        /// <param name="taskId"></param>
        /// <param name="taskStatus"></param>
        public TaskListStatus(StatusCodes statusCode, ushort taskId, TaskStatus taskStatus)
        {
            StatusCode = statusCode;
            TaskId = taskId;
            TaskStatus = taskStatus;

            Encode();
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="encodedData"></param>
        /// <exception cref="ArgumentNullException"><paramref name="encodedData"/> is <see langword="null"/></exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="encodedData"/> is invalid</exception>
        public TaskListStatus(byte[] encodedData) : base(encodedData) { }

        public override CommandCodes Code => CommandCodes.TaskListStatus;

        /// <summary>
        /// task id
        /// </summary>
        public ushort? TaskId { get; private set; }

        /// <summary>
        /// task status
        /// </summary>
        public TaskStatus? TaskStatus { get; private set; }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) throw new ArgumentNullException(nameof(encodedData));
            // Anything shorter than 11 bytes goes through DecodeErrorCode. So a 5-byte input with
            // a zero first byte throws instead of being partly read.
            if (encodedData.Length < 11)
            {
                DecodeErrorCode(encodedData);
                return;
            }

            // Index 0 is the response status; index 6 is a separate status code kept inside
            // TaskStatus.
            StatusCode = (StatusCodes)encodedData[0];
            TaskId = encodedData.ToUInt16(1, true);
            TaskStatus = new TaskStatus(
                (TaskStatusFlags)encodedData[3],
                encodedData[4],
                encodedData[5],
                (StatusCodes)encodedData[6],
                encodedData.ToUInt32(7, true)
            );
        }

        protected override byte[] OnEncode()
        {
            if (StatusCode != StatusCodes.NoExceptionFound)
            {
                // Error statuses encode as the single status byte, and the task data is dropped.
                return base.OnEncode();
            }

            var payload = new byte[11];
            payload[0] = (byte)StatusCode;
            if (TaskId.HasValue)
                TaskId.Value.GetBytes(true, payload, 1);
            // A missing TaskId or TaskStatus leaves its bytes zero, so a success response always
            // encodes to 11 bytes.
            if (TaskStatus.HasValue)
            {
                payload[3] = (byte)TaskStatus.Value.Flags;
                payload[4] = TaskStatus.Value.OverlayAcc;
                payload[5] = TaskStatus.Value.RetryNumber;
                payload[6] = (byte)TaskStatus.Value.StatusCode;
                TaskStatus.Value.ElapsedTime.GetBytes(true, payload, 7);
            }
            return payload;
        }
    }
}
