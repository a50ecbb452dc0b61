/*
 * Read-only signed 8-bit field. It reinterprets the single raw byte as an sbyte, so the values
 * 0x80 to 0xFF come out negative.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// Радио шум мощность
    /// </summary>
    public class RadioNoisePower : FieldBaseT<sbyte>
    {
        public override byte Length
        {
            get { return 8; }
        }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.RadioNoisePower; }
        }

        public override PermissionTypes Permissions
        {
            get { return PermissionTypes.Read; }
        }

        protected override sbyte OnDecode(byte[] data)
        {
            if (data.Length == 0)
            {
                throw new ArgumentOutOfRangeException("data");
            }

            // An empty buffer throws ArgumentOutOfRangeException. Otherwise the first byte is
            // cast, so 0xB0 becomes -80.
            return (sbyte)data[0];
        }

        protected override byte[] OnEncode(sbyte value)
        {
            return new[] { (byte)value };
        }
    }
}
