/*
 * Full response record: the topic, request and response ids that key it, its date and its raw
 * payload bytes.
 */
using System;

namespace Torroza.Terminals.Remote.Dto
{
    public class ResponseDto
    {
        public Guid TopicId { get; set; }

        public Guid RequestId { get; set; }

        public Guid ResponseId { get; set; }

        public DateTime Date { get; set; }

        public byte[] Data { get; set; }
    }
}
