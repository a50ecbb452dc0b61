/*
 * Describes a read-only 32-bit field numbered 0x4A that is stored as BCD rather than plain binary
 * and converted with the Bcd helper.
 */
using System;

using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    public class IdentificationNumber : FieldBaseT<uint>
    {
        public override byte Length
        {
            get
            {
                return 32;
            }
        }
        public override byte Number
        {
            get
            {
                return 0x4A;
            }
        }
        public override PermissionTypes Permissions
        {
            get
            {
                return PermissionTypes.Read;
            }
        }
        protected override uint OnDecode(byte[] data)
        {
            // Four BCD bytes hold eight decimal digits, so values up to 99999999 fit. Shorter
            // payloads throw.
            if (data.Length < 4)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            return Bcd.ToUInt32(data, 0, 4, true);
        }
        protected override byte[] OnEncode(uint value)
        {
            // Bcd is asked for exactly four bytes. Here the flag comes before the width, unlike
            // the argument order of ToUInt32.
            return Bcd.GetBytes(value, true, 4);
        }
    }
}
