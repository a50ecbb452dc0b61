/*
 * Read/write 16-bit field. It declares its bit length, its FieldsNumbers entry and its
 * permissions, and converts between a ushort and raw bytes with the Apt.Utils.Conversion helpers,
 * which FieldBaseT<ushort> calls.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// Длительность порога максимального расхода
    /// </summary>
    public class MaximumFlowThresholdDuration : FieldBaseT<ushort>
    {
        public override byte Length
        {
            get { return 16; }
        }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.MaximumFlowThresholdDuration; }
        }

        public override PermissionTypes Permissions
        {
            get { return PermissionTypes.Read | PermissionTypes.Write; }
        }

        /// <summary>
        /// A buffer of zero or one byte is rejected with ArgumentOutOfRangeException. Conversion
        /// then starts at offset 0, with the true flag that encoding also uses.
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
