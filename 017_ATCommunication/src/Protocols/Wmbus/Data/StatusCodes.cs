/*
 * Names the bits of a one-byte status value so they can be combined as flags.
 */
using System;

namespace AT.Communication.Protocols.Wmbus.Data
{
    [Flags]
    public enum StatusCodes : byte
    {
        NoErrr = 0,

        ApplicationBusy = 0x01,

        AnyApplicationError = 0x02,

        /// <summary>
        /// 0x03 is the two lowest bits together, so it also reads as ApplicationBusy plus
        /// AnyApplicationError.
        /// </summary>
        AbnormalConditionAlarm = 0x03,

        IsPowerLow = 0x04,

        IsPermanentError = 0x08,

        IsTemporaryError = 0x10,

        Manufacturer1 = 0x20,

        Manufacturer2 = 0x40,

        Manufacturer3 = 0x80
    }
}
