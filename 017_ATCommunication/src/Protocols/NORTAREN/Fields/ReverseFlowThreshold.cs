/*
 * Converts a writable unsigned 16-bit threshold, field number 32, to and from two bytes with
 * BitConverterExtension.
 */
using System;
using Apt.Utils.Conversion;
using AT.Communication.Protocols.NORTAREN.Fields.Bases;

namespace AT.Communication.Protocols.NORTAREN.Fields
{
    public class ReverseFlowThreshold : FieldBaseT<ushort>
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
                return 32;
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
            // Under two bytes the input is refused with ArgumentOutOfRangeException; ToUInt16
            // starts at index 0.
            if (data.Length < 2)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            return BitConverterExtension.ToUInt16(data, 0, true);
        }
        /// <summary>
        /// Encodes with the true flag also used by OnDecode, yielding the two bytes the decoder
        /// reads.
        /// </summary>
        protected override byte[] OnEncode(ushort value)
        {
            return BitConverterExtension.GetBytes(value, true);
        }
    }
}
