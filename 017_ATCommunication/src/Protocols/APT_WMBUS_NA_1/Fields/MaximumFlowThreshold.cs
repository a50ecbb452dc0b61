/*
 * Describes a 16-bit field that can be read and written. It supplies the bit length, the field
 * number from FieldsNumbers and the permissions, plus the decode and encode hooks
 * FieldBaseT<ushort> uses to move between raw bytes and a ushort.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// Порог максимального расхода
    /// </summary>
    public class MaximumFlowThreshold : FieldBaseT<ushort>
    {
        public override byte Length
        {
            get { return 16; }
        }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.MaximumFlowThreshold; }
        }

        public override PermissionTypes Permissions
        {
            get { return PermissionTypes.Read | PermissionTypes.Write; }
        }

        /// <summary>
        /// Input shorter than two bytes throws ArgumentOutOfRangeException. Otherwise the value is
        /// read from offset 0 through the ToUInt16 helper, with the same true flag that OnEncode
        /// passes to GetBytes.
        /// </summary>
        protected override ushort OnDecode(byte[] data)
        {
            if (data.Length < sizeof(ushort))
            {
                throw new ArgumentOutOfRangeException("data");
            }

            return data.ToUInt16(0, true);
        }

        protected override byte[] OnEncode(ushort value)
        {
            return value.GetBytes(true);
        }
    }
}
