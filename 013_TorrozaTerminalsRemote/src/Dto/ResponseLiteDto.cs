/*
 * Summary of a response without its payload: its id and date.
 */
using System;

namespace Torroza.Terminals.Remote.Dto
{
    public class ResponseLiteDto
    {
        public Guid ResponseId { get; set; }

        public DateTime Date { get; set; }
    }
}
