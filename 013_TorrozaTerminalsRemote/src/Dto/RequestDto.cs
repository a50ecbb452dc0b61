/*
 * Full request record: its topic and request ids, date, name, raw payload bytes and the array of
 * responses stored for it.
 */
using System;

namespace Torroza.Terminals.Remote.Dto
{
    public class RequestDto
    {
        public Guid TopicId { get; set; }

        public Guid RequestId { get; set; }

        public DateTime Date { get; set; }

        public string Name { get; set; }

        public byte[] Data { get; set; }

        public ResponseDto[] Responses { get; set; }
    }
}
