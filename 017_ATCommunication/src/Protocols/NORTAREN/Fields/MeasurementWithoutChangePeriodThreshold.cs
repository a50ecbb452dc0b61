/*
 * Reads and writes an unsigned 16-bit threshold, field number 35, as two bytes through
 * BitConverterExtension.
 */
using System;
using Apt.Utils.Conversion;
using AT.Communication.Protocols.NORTAREN.Fields.Bases;

namespace AT.Communication.Protocols.NORTAREN.Fields
{
    public class MeasurementWithoutChangePeriodThreshold : FieldBaseT<ushort>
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
                return 35;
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
            // Fewer than two bytes throws ArgumentOutOfRangeException; the conversion starts at
            // index 0 and later bytes are ignored.
            if (data.Length < 2)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            return BitConverterExtension.ToUInt16(data, 0, true);
        }
        /// <summary>
        /// Calls GetBytes with the same true flag as ToUInt16 in OnDecode, and this field's
        /// permissions allow both reading and writing.
        /// </summary>
        protected override byte[] OnEncode(ushort value)
        {
            return BitConverterExtension.GetBytes(value, true);
        }
    }
}
