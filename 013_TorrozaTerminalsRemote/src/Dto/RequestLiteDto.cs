/*
 * Summary of a request without its payload: id, date and name.
 */
using System;

namespace Torroza.Terminals.Remote.Dto
{
    public class RequestLiteDto
    {
        public Guid RequestId { get; set; }

        public DateTime Date { get; set; }

        public string Name { get; set; }
    }
}
