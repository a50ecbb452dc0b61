/*
 * Task configuration flags; 0 means not configured.
 */
using System;

namespace AT.Communication.Protocols.APT_VERTI_1.Enums
{
    [Flags]
    public enum TaskConfigFlags : byte
    {
        NotConfigured = 0x00,
        AutoNke = 0x01,
        AutoHeaderDisable = 0x02,
    }
}
