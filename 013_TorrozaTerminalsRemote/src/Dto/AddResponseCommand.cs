/*
 * Command carrying one response to a request within a topic. The response is keyed by topic,
 * request and response ids and holds a date and raw payload bytes. It is built either from
 * explicit values or by copying a ResponseDto.
 */
using System;

namespace Torroza.Terminals.Remote.Dto
{
    public class AddResponseCommand
    {
        public Guid TopicId { get; set; }

        public Guid RequestId { get; set; }

        public Guid ResponseId { get; set; }

        public DateTime Date { get; set; }

        public byte[] Data { get; set; }

        public AddResponseCommand(Guid topicId,
                                  Guid requestId,
                                  Guid responseId,
                                  DateTime date,
                                  byte[] data)
        {
            TopicId = topicId;
            RequestId = requestId;
            ResponseId = responseId;
            Date = date;
            Data = data;
        }

        public AddResponseCommand(ResponseDto response)
        {
            TopicId = response.TopicId;
            RequestId = response.RequestId;
            ResponseId = response.ResponseId;
            Date = response.Date;
            // Assigns the same array reference, so later changes to the DTO's bytes show through
            // in this command.
            Data = response.Data;
        }
    }
}
