/*
 * Full topic record with credentials, description and the summaries of its requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torroza.Terminals.Remote.Dto
{
    public class TopicDto
    {
        public Guid TopicId { get; set; }

        public string Login { get; set; }

        public string Password { get; set; }

        public string Description { get; set; }

        public RequestLiteDto[] Requests { get; set; }

        public TopicDto()
        {
        }

        public TopicDto(Guid topicId, string login, string password, string description, IList<RequestLiteDto> requests)
        {
            TopicId = topicId;
            Login = login;
            Password = password;
            Description = description;
            // Null requests give an empty array; ToArray takes a snapshot, so later changes to the
            // passed list do not show in Requests.
            Requests = requests?.ToArray() ?? new RequestLiteDto[0];
        }
    }
}
