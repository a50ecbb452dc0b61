/*
 * A base for read-only fields holding one signed byte, eight bits wide. Decoding reinterprets the
 * first byte as two's complement, and encoding writes the value back as one byte.
 */
using System;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases
{
    public abstract class TheLevelBase : FieldBaseT<sbyte>
    {
        protected TheLevelBase()
        {
        }

        public override byte Length { get { return 8; } }

        public override PermissionTypes Permissions { get { return PermissionTypes.Read; } }


        #region Protected Methods

        protected override sbyte OnDecode(byte[] data)
        {
            if (data.Length == 0)
            {
                throw new ArgumentOutOfRangeException("data");
            }

            // For example, 0xF6 decodes to -10. An empty array throws, and FieldBaseT.Decode
            // stores that exception in Error. Extra bytes are ignored.
            return (sbyte)data[0];
        }

        protected override byte[] OnEncode(sbyte value)
        {
            return new[] { (byte)value };
        }

        #endregion
    }
}
