/*
 * Flag byte using bits 0x80 down to 0x08, so errors combine by bitwise OR.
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
