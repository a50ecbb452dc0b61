/*
 * Query for a single topic by its id.
 */
using System;

namespace Torroza.Terminals.Remote.Dto
{
    public class GetTopic
    {
        public Guid TopicId { get; set; }

        public GetTopic(Guid topicId)
        {
            TopicId = topicId;
        }
    }
}
