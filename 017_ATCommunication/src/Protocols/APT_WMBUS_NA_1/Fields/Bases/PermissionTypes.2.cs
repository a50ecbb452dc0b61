/*
 * Flag bits for read, write and clear access, which combine: Read | Write = 0x06.
 */
using System;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases
{
    [Flags]
    public enum PermissionTypes : byte
    {
        Read = 0x02,
        Write = 0x04,
        Clear = 0x08
    }
}
