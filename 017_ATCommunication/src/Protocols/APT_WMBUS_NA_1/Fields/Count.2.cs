/*
 * Describes a read/write counter field numbered 10 whose width is chosen per instance. The
 * internal constructor fixes Length in bits, and both decoding and encoding branch on it. A Length
 * of 8 means a single byte, and any other value is handled as a two-byte ushort.
 */
using System;

using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    public class Count : FieldBaseT<ushort>
    {
        internal Count(byte length)
            : base()
        {
            this.Length = length;
        }

        public override byte Length { get; }

        public override byte Number
        {
            get
            {
                return 10;
            }
        }
        
        public override PermissionTypes Permissions
        {
            get
            {
                return PermissionTypes.Read | PermissionTypes.Write;
            }
        }
        
        protected override ushort OnDecode(byte[] data)
        {
            // For example, with Length 8 the payload {0x05, 0xFF} decodes to 5, while with Length
            // 16 both bytes are read.
            if (this.Length == 8)
            {
                if (data.Length == 0)
                {
                    throw new ArgumentOutOfRangeException("data");
                }
                return data[0];
            }

            if (data.Length < 2)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            return BitConverterExtension.ToUInt16(data, 0, true);
        }
        
        protected override byte[] OnEncode(ushort value)
        {
            if (this.Length != 8)
            {
                return BitConverterExtension.GetBytes(value, true);
            }
            // Casting to byte keeps only the low 8 bits, so 300 (0x12C) is sent as 44 (0x2C) in
            // the one-byte form.
            return new byte[] { (byte)value };
        }
    }
}
