/*
 * Command naming one response to delete by its topic, request and response ids.
 */
using System;

namespace Torroza.Terminals.Remote.Dto
{
    public class DeleteResponseCommand
    {
        public Guid TopicId { get; set; }

        public Guid RequestId { get; set; }

        public Guid ResponseId { get; set; }

        public DeleteResponseCommand()
        {
        }

        public DeleteResponseCommand(Guid topicId,
                                     Guid requestId,
                                     Guid responseId)
        {
            TopicId = topicId;
            RequestId = requestId;
            ResponseId = responseId;
        }

        /// <summary>
        /// Only the three ids are copied from the DTO; its date and data are not read.
        /// </summary>
        public DeleteResponseCommand(ResponseDto addResponse)
        {
            TopicId = addResponse.TopicId;
            RequestId = addResponse.RequestId;
            ResponseId = addResponse.ResponseId;
        }
    }
}
