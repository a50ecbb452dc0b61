/*
 * Read/write field that stores a short in one signed byte, counted in steps of 15. Decoding
 * multiplies the byte by 15, and encoding divides by 15, so a value that is not a multiple of 15
 * loses its remainder.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// Тайм-зона
    /// </summary>
    public class TimeZone : FieldBaseT<short>
    {
        public override byte Length
        {
            get { return 8; }
        }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.TimeZone; }
        }

        public override PermissionTypes Permissions
        {
            get { return PermissionTypes.Read | PermissionTypes.Write; }
        }

        protected override short OnDecode(byte[] data)
        {
            if (data.Length == 0)
            {
                throw new ArgumentOutOfRangeException("data");
            }

            // The byte is reinterpreted as signed before multiplying. For example, 0xF4 is -12,
            // which gives -180.
            return (short)(((sbyte)data[0]) * 15);
        }

        protected override byte[] OnEncode(short value)
        {
            // Integer division truncates toward zero. For example, -180 encodes as 0xF4, while 20
            // encodes as 1 and decodes back as 15.
            return new[] { (byte)(value / 15) };
        }

        protected override void ValidateOnEncode(short value)
        {
            // Values from -1904 to 1904 pass; 1904 / 15 truncates to 126, so the stored byte stays
            // within -126..126. The base class check runs only after both limits have passed.
            if (value >= 1905)
            {
                throw new ArgumentOutOfRangeException("value");
            }

            if (value <= -1905)
            {
                throw new ArgumentOutOfRangeException("value");
            }

            base.ValidateOnEncode(value);
        }
    }
}
