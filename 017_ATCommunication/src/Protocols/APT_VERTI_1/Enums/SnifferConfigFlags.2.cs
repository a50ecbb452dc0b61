/*
 * Sniffer setting flags in the low four bits of a byte; zero means none set.
 */
using System;

namespace AT.Communication.Protocols.APT_VERTI_1.Enums
{
    [Flags]
    public enum SnifferConfigFlags : byte
    {
        ReportingEnabled = 0x01,
        CfgFramesDetectionEnabled = 0x02,
        CfgFramesReportingEnabled = 0x04,
        ListenConverterFrames = 0x08
    }
}
