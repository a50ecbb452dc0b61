/*
 * Converts a read-write unsigned 16-bit duration, field number 27, to and from two bytes via
 * BitConverterExtension.
 */
using System;
using Apt.Utils.Conversion;
using AT.Communication.Protocols.NORTAREN.Fields.Bases;

namespace AT.Communication.Protocols.NORTAREN.Fields
{
    public class MinimumFlowThresholdDuration : FieldBaseT<ushort>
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
                return 27;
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
            // Two bytes are the minimum for a ushort; a shorter array throws
            // ArgumentOutOfRangeException, and bytes beyond index 1 play no part.
            if (data.Length < 2)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            return BitConverterExtension.ToUInt16(data, 0, true);
        }
        /// <summary>
        /// Uses the same true flag as the decoder, so both directions go through one convention of
        /// the converter.
        /// </summary>
        protected override byte[] OnEncode(ushort value)
        {
            return BitConverterExtension.GetBytes(value, true);
        }
    }
}
