/*
 * Topic without its requests: id, login, password and description.
 */
using System;

namespace Torroza.Terminals.Remote.Dto
{
    public class TopicLiteDto
    {
        public Guid TopicId { get; set; }

        public string Login { get; set; }

        public string Password { get; set; }

        public string Description { get; set; }
    }
}
