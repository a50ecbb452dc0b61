/*
 * Query for the responses of one request within a topic.
 */
using System;

namespace Torroza.Terminals.Remote.Dto
{
    public class GetResponsesList
    {
        public Guid TopicId { get; set; }

        public Guid RequestId { get; set; }
    }
}
