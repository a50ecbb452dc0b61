/*
 * The reply to adding a task. A success carries the status byte and a 16-bit task id; an error
 * carries the status alone. Payloads too short for an id are decoded as error statuses through
 * DecodeErrorCode.
 */
using System;
using AT.Communication.Protocols.APT_VERTI_1.Enums;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Responses
{
    public class TaskListAdd
        : ResponseBase
    {
        public override CommandCodes Code => CommandCodes.TaskListAdd;
        public ushort? TaskId { get; private set; }

        public TaskListAdd()
        { }

        public TaskListAdd(StatusCodes statusCode, ushort taskId)
        {
            StatusCode = statusCode;
            // The id is set before Encode so it is included in the payload.
            TaskId = taskId;
            Encode();
        }

        public TaskListAdd(byte[] encodedData)
            : base(encodedData)
        { }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException(nameof(encodedData));
            }

            // Fewer than three bytes cannot hold an id, so the payload must be a nonzero error
            // status.
            if (encodedData.Length < 3)
            {
                DecodeErrorCode(encodedData);
                return;
            }

            StatusCode = (StatusCodes)encodedData[0];
            // With three or more bytes the id is read from bytes 1–2, whatever the status byte
            // says.
            TaskId = BitConverterExtension.ToUInt16(encodedData, 1, true);
        }

        protected override byte[] OnEncode()
        {
            if (StatusCode != StatusCodes.Success)
            {
                return base.OnEncode();
            }

            var encodedData = new byte[3];
            encodedData[0] = (byte)StatusCode;
            // Without an id, bytes 1–2 stay zero in the three-byte payload.
            if (TaskId.HasValue)
            {
                BitConverterExtension.GetBytes(TaskId.Value, true, encodedData, 1);
            }

            return encodedData;
        }
    }
}
