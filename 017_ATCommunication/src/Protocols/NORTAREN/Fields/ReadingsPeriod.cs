/*
 * Converts a read-write 2-bit Data.ReadingsPeriod, field number 16, occupying bits 4–5 of one
 * byte.
 */
using System;
using AT.Communication.Protocols.NORTAREN.Fields.Bases;
using AT.Communication.Protocols.NORTAREN.Fields.Data;

namespace AT.Communication.Protocols.NORTAREN.Fields
{
    /// <summary>
    /// The Data. prefix is needed because inside this class the bare name ReadingsPeriod refers to
    /// the class itself.
    /// </summary>
    public class ReadingsPeriod : FieldBaseT<Data.ReadingsPeriod>
    {
        public override byte Length
        {
            get
            {
                return 2;
            }
        }
        public override byte BitOffset
        {
            get
            {
                return 4;
            }
        }
        public override byte Number
        {
            get
            {
                return 16;
            }
        }
        public override PermissionTypes Permissions
        {
            get
            {
                return PermissionTypes.Read | PermissionTypes.Write;
            }
        }

        protected override Data.ReadingsPeriod OnDecode(byte[] data)
        {
            if (data.Length == 0)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            // Masks with 0x30 without shifting, so bits 4–5 stay in place: 0x3F decodes to the
            // ReadingsPeriod whose byte is 0x30, not 3.
            return (Data.ReadingsPeriod)(byte)(data[0] & 0x30);
        }
        protected override byte[] OnEncode(Data.ReadingsPeriod value)
        {
            // The value's byte is masked the same way, keeping only bits 4–5 in place, which
            // matches what OnDecode returns.
            var b = new [] {(byte) value};
            b[0] &= 0x30;
            return b;
        }
    }
}
