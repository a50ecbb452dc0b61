/*
 * Converts a read-only 14-bit value, field number 3, split into a full low byte and six bits at
 * the top of a second byte.
 */
using System;
using AT.Communication.Protocols.NORTAREN.Fields.Bases;

namespace AT.Communication.Protocols.NORTAREN.Fields
{
    public class StoredReadDateTimeDifference : FieldBaseT<ushort>
    {
        public override byte Length
        {
            get
            {
                return 14;
            }
        }
        public override byte BitOffset
        {
            get
            {
                return 2;
            }
        }
        public override byte Number
        {
            get
            {
                return 3;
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
            if (data.Length < 2)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            // (data[1] >> 2) << 8 drops bits 0–1 of the second byte and places its upper six bits
            // above data[0], so {0x34, 0x0C} gives 0x334 = 820.
            return (ushort)(data[0] | (data[1] >> 2 << 8));
        }
        protected override byte[] OnEncode(ushort value)
        {
            // Reverses the split: 820 becomes {0x34, 0x0C}; bits 14–15 of value shift out of the
            // second byte and are lost.
            return new byte[] { (byte)value, (byte)((value >> 8) << 2) };
        }
    }
}
