/*
 * Exposes a read-only unsigned 16-bit count, field number 41, converted from two bytes by
 * BitConverterExtension.
 */
using System;
using Apt.Utils.Conversion;
using AT.Communication.Protocols.NORTAREN.Fields.Bases;

namespace AT.Communication.Protocols.NORTAREN.Fields
{
    public class NumberOfReversePulses : FieldBaseT<ushort>
    {
        public override byte Length
        {
            get
            {
                return 16;
            }
        }
        public override byte Number
        {
            get
            {
                return 41;
            }
        }
        public override PermissionTypes Permissions
        {
            get
            {
                return PermissionTypes.Read;
            }
        }

        protected override ushort OnDecode(byte[] data)
        {
            // Needs at least two bytes, else ArgumentOutOfRangeException; reading starts at index
            // 0.
            if (data.Length < 2)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            return BitConverterExtension.ToUInt16(data, 0, true);
        }
        /// <summary>
        /// Produces the two-byte form with the same true flag that OnDecode hands to ToUInt16.
        /// </summary>
        protected override byte[] OnEncode(ushort value)
        {
            return BitConverterExtension.GetBytes(value, true);
        }
    }
}
