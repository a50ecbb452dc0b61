/*
 * Flag bits for choosing what to reset, each a single bit, so they combine: EventsFlags |
 * EventsCounters = 0x03.
 */
using System;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Data
{
    [Flags]
    public enum ResetSettings : byte
    {
        NotSet = 0x00,
        ReverseVolume = 0x08,
        StoredReads = 0x04,
        EventsFlags = 0x02,
        EventsCounters = 0x01
    }
}
