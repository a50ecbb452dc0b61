/*
 * The reply to removing a task, with the same layout as TaskListAdd: a status byte, then on
 * success a 16-bit task id. Short payloads are treated as bare error statuses.
 */
using System;
using AT.Communication.Protocols.APT_VERTI_1.Enums;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Responses
{
    public class TaskListRemove
        : ResponseBase
    {
        public override CommandCodes Code => CommandCodes.TaskListRemove;
        public ushort? TaskId { get; private set; }

        public TaskListRemove()
        { }

        public TaskListRemove(StatusCodes statusCode, ushort taskId)
        {
            StatusCode = statusCode;
            TaskId = taskId;
            Encode();
        }

        public TaskListRemove(byte[] encodedData)
            : base(encodedData)
        { }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException(nameof(encodedData));
            }

            // A 1- or 2-byte payload is taken as an error status. An empty payload or a zero first
            // byte throws from DecodeErrorCode.
            if (encodedData.Length < 3)
            {
                DecodeErrorCode(encodedData);
                return;
            }

            StatusCode = (StatusCodes)encodedData[0];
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
            // A success encoding requires TaskId. Reading Value on an empty nullable throws
            // InvalidOperationException.
            BitConverterExtension.GetBytes(TaskId.Value, true, encodedData, 1);

            return encodedData;
        }
    }
}
