/*
 * Task option flags 0x01 and 0x02; NotConfigured is zero.
 */
using System;

namespace AT.Communication.Protocols.APT_VERTI_1.Enums
{
    [Flags]
    public enum TaskConfigFlags : byte
    {
        NotConfigured = 0x00,
        AutoNke = 0x01,
        AutoHeaderDisable = 0x02
    }
}
