/*
 * Command setting a new password for the topic with the given id; the constructor copies both
 * values unchanged.
 */
using System;

namespace Torroza.Terminals.Remote.Dto
{
    public class UpdatePasswordCommand
    {
        public Guid TopicId { get; set; }

        public string Password { get; set; }

        public UpdatePasswordCommand()
        {
        }

        public UpdatePasswordCommand(Guid topicId, string password)
        {
            TopicId = topicId;
            Password = password;
        }
    }
}
