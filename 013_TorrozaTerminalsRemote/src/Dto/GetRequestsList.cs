/*
 * Query for the request list of one topic, given by its id.
 */
using System;

namespace Torroza.Terminals.Remote.Dto
{
    public class GetRequestsList
    {
        public Guid TopicId { get; set; }

        public GetRequestsList(Guid topicId)
        {
            TopicId = topicId;
        }
    }
}
