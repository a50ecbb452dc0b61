/*
 * One raw frame with device type id, radio number and optional read date; points match on the
 * first two.
 */
using System;

namespace Torroza.Terminals.Remote.Dto
{
    public class DeviceReadDto
    {
        public int DeviceTypeId { get; set; }
        public uint RadioNumber { get; set; }
        public byte[] Frame { get; set; }
        public DateTime? ReadDate { get; set; }
    }
}
