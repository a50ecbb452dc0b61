/*
 * Converts a read-write unsigned 16-bit threshold, field number 31, to and from two bytes through
 * BitConverterExtension.
 */
using System;
using Apt.Utils.Conversion;
using AT.Communication.Protocols.NORTAREN.Fields.Bases;

namespace AT.Communication.Protocols.NORTAREN.Fields
{
    public class ReverseVolumeThreshold : FieldBaseT<ushort>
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
                return 31;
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
            // An input of fewer than two bytes throws ArgumentOutOfRangeException; bytes past
            // index 1 are not read.
            if (data.Length < 2)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            return BitConverterExtension.ToUInt16(data, 0, true);
        }
        /// <summary>
        /// Calls GetBytes with the same true flag the decoder passes, keeping both directions
        /// consistent.
        /// </summary>
        protected override byte[] OnEncode(ushort value)
        {
            return BitConverterExtension.GetBytes(value, true);
        }
    }
}
