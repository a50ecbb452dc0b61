/*
 * Maps a C-field byte to whether a response is expected: IsResponseRequired returns false for the
 * first group of listed values, true for the second group, and throws for any other byte.
 */
using System;

namespace AT.Communication.Protocols.Wmbus.Data
{
    public static class CFieldTypesExtension
    {        
        public static bool IsResponseRequired(this byte cfield)
        {
            switch (cfield)
            {
                case 0x00:
                case 0x06:
                case 0x08:
                    /* C field = 08h & 20h alternating RSP_UD, not bound to transmission direction
                        */
                case 0x10:
                case 0x18:
                case 0x20:
                case 0x28:
                case 0x30:
                case 0x38:
                case 0x40:
                case 0x44:
                case 0x47:
                case 0xE5:
                    return false;

                case 0x43:
                case 0x46:
                case 0x48:
                case 0x53:
                case 0x5A:
                case 0x5B:
                case 0x73:
                case 0x7A:
                case 0x7B:
                    return true;
                // Unlisted bytes such as 0x41 or 0x7C throw ArgumentOutOfRangeException, so
                // callers pass only the listed values or catch the exception.
                default:
                    throw new ArgumentOutOfRangeException("cfield");
            }
        }
    }
}
