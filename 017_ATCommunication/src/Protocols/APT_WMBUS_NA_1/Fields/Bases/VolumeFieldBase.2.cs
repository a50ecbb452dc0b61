/*
 * A base for read-and-clear 16-bit unsigned fields. OnDecode and OnEncode pass the same byte-order
 * flag, true, to the conversion helpers, so an encoded value decodes back unchanged.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases
{
    public abstract class VolumeFieldBase : FieldBaseT<ushort>
    {
        protected VolumeFieldBase()
        {
        }

        public override byte Length { get { return 16; } }

        public override PermissionTypes Permissions { get { return PermissionTypes.Read | PermissionTypes.Clear; } }

        #region Private methods

        protected override ushort OnDecode(byte[] data)
        {
            // Fewer than two bytes throws, and FieldBaseT.Decode turns that into a false result
            // with Error set. Only the first two bytes are read.
            if (data.Length < 2)
            {
                throw new ArgumentOutOfRangeException("data");
            }

            return data.ToUInt16(0, true);
        }


        protected override byte[] OnEncode(ushort value)
        {
            return value.GetBytes(true);
        }

        #endregion
    }
}
