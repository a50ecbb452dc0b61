/*
 * List of response summaries for one request, with the topic id kept as a string and the request
 * id as a Guid.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torroza.Terminals.Remote.Dto
{
    public class ResponsesListDto
    {
        public string TopicId { get; set; }

        public Guid RequestId { get; set; }

        public ResponseLiteDto[] Resoponses { get; set; }

        public ResponsesListDto()
        {
        }

        public ResponsesListDto(string topicId, Guid requestId, IEnumerable<ResponseLiteDto> responses)
        {
            TopicId = topicId;
            RequestId = requestId;
            // A null sequence becomes an empty array, so Resoponses is non-null after this
            // constructor.
            Resoponses = responses?.ToArray() ?? new ResponseLiteDto[0];
        }
    }
}
