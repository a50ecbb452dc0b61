/*
 * Query for one request, addressed by topic id and request id, with no parameterless constructor.
 */
using System;

namespace Torroza.Terminals.Remote.Dto
{
    public class GetRequest
    {
        public Guid TopicId { get; set; }

        public Guid RequestId { get; set; }

        public GetRequest(Guid topicId, Guid requestId)
        {
            TopicId = topicId;
            RequestId = requestId;
        }
    }
}
