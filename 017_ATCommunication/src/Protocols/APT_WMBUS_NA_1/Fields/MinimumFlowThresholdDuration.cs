/*
 * Read/write 16-bit duration field. It reports its bit length, field number and permissions to
 * FieldBaseT<ushort>, and converts between bytes and a ushort with the conversion extension
 * helpers, passing the same flag in both directions.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// Длительность порога минимального расхода
    /// </summary>
    public class MinimumFlowThresholdDuration : FieldBaseT<ushort>
    {
        public override byte Length
        {
            get { return 16; }
        }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.MinimumFlowThresholdDuration; }
        }

        public override PermissionTypes Permissions
        {
            get { return PermissionTypes.Read | PermissionTypes.Write; }
        }

        /// <summary>
        /// Zero or one byte triggers ArgumentOutOfRangeException. A longer buffer is read from
        /// index 0 with the true flag shared with OnEncode.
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
