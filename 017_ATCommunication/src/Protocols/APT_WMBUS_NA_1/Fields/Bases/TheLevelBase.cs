using System;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases
{
    /// <summary>
    /// A base class for all fields representing level of RF signal.
    /// </summary>
    public abstract class TheLevelBase : FieldBaseT<sbyte>
    {
        /// <summary>
        /// A field length in bits.
        /// </summary>
        public override byte Length
        {
            get { return 8; }
        }

        /// <summary>
        /// A permissions for the field.
        /// </summary>
        public override PermissionTypes Permissions
        {
            get { return PermissionTypes.Read; }
        }

        /// <summary>
        /// A 'on decode' event that actually decodes field to value.
        /// </summary>
        /// <param name="data">
        /// An array of data with length which corresponding to field length
        /// and offset points to start of field value.
        /// </param>
        protected override sbyte OnDecode(byte[] data)
        {
            // The field is one byte read as signed, so raw 0xB0 gives -80. An empty array is
            // rejected.
            if (data.Length == 0)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            return (sbyte) data[0];
        }

        /// <summary>
        /// An 'on encode' event that actually encodes field to array of bytes.
        /// </summary>
        /// <param name="value">
        /// A value to encode from.
        /// </param>
        protected override byte[] OnEncode(sbyte value)
        {
            // The cast keeps the two's-complement bits, so -80 is written back as 0xB0. The field
            // is read-only, so nothing is cleared.
            return new[] { (byte)value };
        }
    }
}
