/*
 * Combinable frame-type bits; 0x04, 0x40 and 0x80 have no member.
 */
using System;

namespace AT.Communication.Protocols.CerisDongle.Data
{
    [Flags]
    public enum FramesToRead : byte
    {
        Alarms = 0x01,

        Statistical = 0x02,

        History = 0x08,

        Basic = 0x10,

        HistoryMax = 0x20
    }
}
