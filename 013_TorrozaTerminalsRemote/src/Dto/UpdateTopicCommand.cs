/*
 * Command updating a topic's login and description by id, built from explicit values or from a
 * TopicLiteDto.
 */
using System;

namespace Torroza.Terminals.Remote.Dto
{
    public class UpdateTopicCommand
    {
        public Guid TopicId { get; set; }

        public string Login { get; set; }

        public string Password { get; set; }

        public string Description { get; set; }

        public UpdateTopicCommand()
        {
        }

        /// <summary>
        /// Neither constructor sets Password, so it stays null unless assigned through its setter,
        /// even when the source TopicLiteDto has one.
        /// </summary>
        public UpdateTopicCommand(Guid topicId, string login, string description)
        {
            TopicId = topicId;
            Login = login;
            Description = description;
        }

        public UpdateTopicCommand(TopicLiteDto updateTopic)
        {
            if (updateTopic == null)
                throw new ArgumentNullException(nameof(updateTopic));

            TopicId = updateTopic.TopicId;
            Login = updateTopic.Login;
            Description = updateTopic.Description;
        }
    }
}
