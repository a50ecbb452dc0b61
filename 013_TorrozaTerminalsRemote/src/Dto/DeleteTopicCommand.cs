/*
 * Command naming a topic to delete by its id. The id is given directly or taken from a
 * TopicLiteDto, whose login, password and description are ignored.
 */
using System;

namespace Torroza.Terminals.Remote.Dto
{
    public class DeleteTopicCommand
    {
        public Guid TopicId { get; set; }

        public DeleteTopicCommand()
        {
        }

        public DeleteTopicCommand(Guid topicId)
        {
            TopicId = topicId;
        }

        public DeleteTopicCommand(TopicLiteDto addTopic)
        {
            TopicId = addTopic.TopicId;
        }
    }
}
