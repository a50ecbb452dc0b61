using System;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Status
{
    /// <summary>
    /// ApplicationBusy and AnyApplicationError share the low two bits, and AbnormalConditionAlarm
    /// (0x03) is both of them set together, so test that field as a two-bit value rather than with
    /// HasFlag.
    /// </summary>
    [Flags]
    public enum WmbusOmsStatusCodes : byte
    {
        /// <summary>
        /// Zero means no status bits are set.
        /// </summary>
        NoErrr = 0x00,
        ApplicationBusy = 0x01,
        AnyApplicationError = 0x02,
        AbnormalConditionAlarm = 0x03,
        IsPowerLow = 0x04,
        IsPermanentError = 0x08,
        IsTemporaryError = 0x10,
        FlowError = 0x20,
        HardwareOrSoftwareError = 0x40,
        CommunicationError = 0x80,
        /// <summary>
        /// The meter's own names for bits of the same byte, as its status map reads them: the
        /// three manufacturer bits in the order the map lists them, and the temporary error bit
        /// for an unstable timing source.
        /// </summary>
        MagneticField = 0x20,
        LowBattery = 0x40,
        AnyAccessError = 0x80,
        UnstableTimingSource = 0x10,
    }
}
