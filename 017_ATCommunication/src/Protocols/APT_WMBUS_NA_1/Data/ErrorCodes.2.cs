/*
 * Error flags occupy bits 0x08 to 0x80; the low three bits have no member.
 */
using System;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Data
{
    [Flags]
    public enum ErrorCodes : byte
    {
        WrongCrc = 0x80,
        WrongEncryptionKey = 0x40,
        UnknownCiField = 0x20,
        UnknownCField = 0x10,
        WrongLField = 0x08
    }
}
