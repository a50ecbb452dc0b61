/*
 * Flag bits that pick which frame kinds to read; 0x04 is unassigned. For example, Alarms | Basic =
 * 0x11.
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
