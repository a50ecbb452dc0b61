/*
 * Task status flags; bits 0x01 to 0x20 are named in order, 0x40 has no member, and Error is 0x80.
 */
using System;

namespace AT.Communication.Protocols.APT_VERTI_1.Enums
{
    [Flags]
    public enum TaskStatusFlags : byte
    {
        EntryInUse      = 0x01,
        SlotDetected    = 0x02,
        FrameSent       = 0x04,
        FrameAcknowledged = 0x08,
        ReadyToNke         = 0x10,
        NkeSent = 0x20, 
        Error           = 0x80,
    }
}
