/*
 * A reply giving the state of one task. On success, eleven bytes hold the status, the task id, the
 * flags, the OverlayAcc byte, the retry number, the task's own status code and a 32-bit elapsed
 * time. Shorter payloads are read as a bare error status, and error replies encode as the status
 * byte only.
 */
using System;
using AT.Communication.Protocols.APT_VERTI_1.Enums;
using AT.Communication.Protocols.APT_VERTI_1.Structs;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Responses
{
    public class TaskListStatus
        : ResponseBase
    {
        public override CommandCodes Code => CommandCodes.TaskListStatus;
        public ushort? TaskId { get; private set; }

        public TaskStatus? TaskStatus { get; private set; }

        public TaskListStatus()
        { }

        public TaskListStatus(StatusCodes statusCode, ushort taskId, TaskStatus taskStatus)
        {
            StatusCode = statusCode;
            TaskId = taskId;
            TaskStatus = taskStatus;
            Encode();
        }

        public TaskListStatus(byte[] encodedData)
            : base(encodedData)
        { }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException(nameof(encodedData));
            }

            // Eleven bytes are needed: 1 status, 2 id, 3 single-byte fields, 1 task status and 4
            // elapsed-time bytes.
            if (encodedData.Length < 11)
            {
                DecodeErrorCode(encodedData);
                return;
            }

            StatusCode = (StatusCodes)encodedData[0];
            TaskId = BitConverterExtension.ToUInt16(encodedData, 1, true);
            // Byte 6 is a StatusCodes value that belongs to the task and is separate from the
            // reply status in byte 0. Elapsed time fills bytes 7–10.
            TaskStatus = new TaskStatus((TaskStatusFlags)encodedData[3],
                                        encodedData[4],
                                        encodedData[5],
                                        (StatusCodes)encodedData[6],
                                        BitConverterExtension.ToUInt32(encodedData, 7, true));
        }

        protected override byte[] OnEncode()
        {
            if (StatusCode != StatusCodes.Success)
            {
                return base.OnEncode();
            }

            var encodedData = new byte[11];
            encodedData[0] = (byte)StatusCode;
            if (TaskId.HasValue)
            {
                BitConverterExtension.GetBytes(TaskId.Value, true, encodedData, 1);
            }

            // A missing id or task status leaves its bytes zero, so a success payload is always
            // eleven bytes.
            if (TaskStatus.HasValue)
            {
                encodedData[3] = (byte)TaskStatus.Value.Flags;
                encodedData[4] = TaskStatus.Value.OverlayAcc;
                encodedData[5] = TaskStatus.Value.RetryNumber;
                encodedData[6] = (byte)TaskStatus.Value.StatusCode;
                BitConverterExtension.GetBytes(TaskStatus.Value.ElapsedTime, true, encodedData, 7);
            }

            return encodedData;
        }
    }
}
