/*
 * Query for a single response, addressed by the full key of topic, request and response ids, all
 * set by its only constructor.
 */
using System;

namespace Torroza.Terminals.Remote.Dto
{
    public class GetResponse
    {
        public Guid TopicId { get; set; }

        public Guid RequestId { get; set; }

        public Guid ResponseId { get; set; }

        public GetResponse(Guid topicId,
                           Guid requestId,
                           Guid responseId)
        {
            TopicId = topicId;
            RequestId = requestId;
            ResponseId = responseId;
        }
    }
}
