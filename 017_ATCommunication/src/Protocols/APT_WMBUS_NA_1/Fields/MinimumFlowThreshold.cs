/*
 * 16-bit field with read and write permission. The base class gets its length, number and access
 * rights from these overrides and calls the two hooks to turn bytes into a ushort and back.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// Порог минимального расхода
    /// </summary>
    public class MinimumFlowThreshold : FieldBaseT<ushort>
    {
        public override byte Length
        {
            get { return 16; }
        }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.MinimumFlowThreshold; }
        }

        public override PermissionTypes Permissions
        {
            get { return PermissionTypes.Read | PermissionTypes.Write; }
        }

        /// <summary>
        /// Guards against buffers shorter than two bytes by throwing ArgumentOutOfRangeException.
        /// The value is then taken from offset 0 with the true flag, as in encoding.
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
