/*
 * List of request summaries for one topic, whose id is kept as a string.
 */
using System.Collections.Generic;
using System.Linq;

namespace Torroza.Terminals.Remote.Dto
{
    public class RequestsListDto
    {
        public string TopicId { get; set; }

        public RequestLiteDto[] Responses { get; set; }
        public RequestsListDto()
        {
        }

        public RequestsListDto(string topicId, IEnumerable<RequestLiteDto> responses)
        {
            TopicId = topicId;
            // A null sequence becomes an empty array, so Responses is non-null after this
            // constructor.
            Responses = responses?.ToArray() ?? new RequestLiteDto[0];
        }
    }
}
