/*
 * Byte flags selecting frames to read; bits 0x04, 0x10 and 0x40 have no member.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris
{
    [Flags]
    public enum FramesToRead : byte
    {
        Basic = 0x01,
        Statistical = 0x02,
        History = 0x08,
        HistoryMax =0x20,
        Configuration = 0x80
    }
}
