/*
 * Combinable permission bits; with no zero member, no permission prints as 0.
 */
using System;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases
{
    [Flags]
    public enum PermissionTypes : byte
    {
        Read = 0x02,
        Write = 0x04,
        Clear = 0x08,
    }
}
