/*
 * Read/write count field whose bit length is fixed per instance by the internal constructor. A
 * length of 8 means one byte on the wire; any other length means two bytes through
 * BitConverterExtension.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    public class Count : FieldBaseT<ushort>
    {
        internal Count(byte length)
        {
            Length = length;
        }

        public override byte Length { get; }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.Count; }
        }

        public override PermissionTypes Permissions
        {
            get { return PermissionTypes.Read | PermissionTypes.Write; }
        }

        protected override ushort OnDecode(byte[] data)
        {
            // Only the exact value 8 selects the one-byte form; every other Length falls through
            // to the two-byte path.
            if (Length == 8)
            {
                if (data.Length == 0)
                    throw new ArgumentOutOfRangeException(nameof(data));

                return data[0];
            }

            if (data.Length < 2)
                throw new ArgumentOutOfRangeException(nameof(data));

            return BitConverterExtension.ToUInt16(data, 0, true);
        }

        protected override byte[] OnEncode(ushort value)
        {
            // The ushort is cut to its low byte, so 300 encodes as 44 and decodes back as 44.
            if (Length == 8)
                return new[] { (byte)value };

            return BitConverterExtension.GetBytes(value, true);
        }
    }
}
