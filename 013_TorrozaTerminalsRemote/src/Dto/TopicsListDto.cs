/*
 * Wraps topic summaries in an array; the constructor turns a null sequence into an empty array,
 * never null.
 */
using System.Collections.Generic;
using System.Linq;

namespace Torroza.Terminals.Remote.Dto
{
    public class TopicsListDto
    {
        public TopicLiteDto[] Topics { get; set; }
        public TopicsListDto()
        {
        }

        public TopicsListDto(IEnumerable<TopicLiteDto> topics)
        {
            Topics = topics?.ToArray() ?? new TopicLiteDto[0];
        }
    }
}
