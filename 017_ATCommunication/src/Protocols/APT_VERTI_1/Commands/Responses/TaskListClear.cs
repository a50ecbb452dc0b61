/*
 * The reply to clearing the task list. It consists solely of the status byte that ResponseBase
 * encodes and decodes, with the TaskListClear command code.
 */
using AT.Communication.Protocols.APT_VERTI_1.Enums;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Responses
{
    public class TaskListClear
        : ResponseBase
    {
        public override CommandCodes Code => CommandCodes.TaskListClear;

        public TaskListClear()
        { }

        public TaskListClear(StatusCodes statusCode)
            : base(statusCode)
        { }

        public TaskListClear(byte[] encodedData)
            : base(encodedData)
        { }
    }
}
