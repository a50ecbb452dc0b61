/*
 * Sniffer configuration flags in the low four bits; None, 0, means all off.
 */
using System;

namespace AT.Communication.Protocols.APT_VERTI_1.Enums
{
    [Flags]
    public enum SnifferConfigFlags : byte
    {
        None = 0x00,
        ReportingEnabled = 0x01,
        CfgFramesDetectionEnabled = 0x02,
        CfgFramesReportingEnabled = 0x04,
        ListenConverterFrames = 0x08,
    }
}
