/*
 * Command naming a request to delete by its topic and request ids. The ids are given directly or
 * taken from a RequestDto, whose other fields are not read.
 */
using System;

namespace Torroza.Terminals.Remote.Dto
{
    public class DeleteRequestCommand
    {
        public Guid TopicId { get; set; }

        public Guid RequestId { get; set; }

        public DeleteRequestCommand()
        {
        }

        public DeleteRequestCommand(Guid topicId, Guid requestId)
        {
            TopicId = topicId;
            RequestId = requestId;
        }

        public DeleteRequestCommand(RequestDto addRequest)
        {
            TopicId = addRequest.TopicId;
            RequestId = addRequest.RequestId;
        }
    }
}
