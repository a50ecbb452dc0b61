/*
 * Flags of a status byte: bits 0x04 to 0x80 are single flags, while the low two bits give 0 to 3.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Status
{
    [Flags]
    public enum WmbusOmsStatusCodes : byte
    {
        NoErrr = 0x00,
        ApplicationBusy = 0x01,
        AnyApplicationError = 0x02,
        /// <summary>
        /// Equals ApplicationBusy | AnyApplicationError, so HasFlag(ApplicationBusy) is also true
        /// for it.
        /// </summary>
        AbnormalConditionAlarm = 0x03,
        IsPowerLow = 0x04,
        IsPermanentError = 0x08,
        IsTemporaryError = 0x10,
        FlowError = 0x20,
        HardwareOrSoftwareError = 0x40,
        CommunicationError = 0x80
    }
}
