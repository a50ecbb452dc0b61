/*
 * Read/write 16-bit field holding a period threshold. FieldBaseT<ushort> uses its bit length,
 * field number and permission overrides, together with the decode and encode hooks built on the
 * ToUInt16 and GetBytes helpers.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// Порог периода без изменения измерения
    /// </summary>
    public class MeasurementWithoutChangePeriodThreshold : FieldBaseT<ushort>
    {
        public override byte Length
        {
            get { return 16; }
        }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.MeasurementWithoutChangePeriodThreshold; }
        }

        public override PermissionTypes Permissions
        {
            get { return PermissionTypes.Read | PermissionTypes.Write; }
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException when fewer than sizeof(ushort) bytes arrive. Decoding
        /// always starts at index 0 of the buffer and passes the true flag, matching OnEncode.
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
