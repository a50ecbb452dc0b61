/*
 * Maps a topic summary to a ReadCollector, passing the DTO to its constructor and then setting
 * login, password and description from the same DTO in the initializer.
 */
using Torroza.Terminals.Remote.Dto;
using Torroza.Terminals.Remote.Models;

namespace Torroza.Terminals.Remote.Extensions
{
    public static class TopicExtensions
    {
        public static ReadCollector ToReadsCollector(this TopicLiteDto topic)
        {
            return new ReadCollector(topic)
            {
                Login = topic.Login,
                Password = topic.Password,
                Description = topic.Description
            };
        }
    }
}
