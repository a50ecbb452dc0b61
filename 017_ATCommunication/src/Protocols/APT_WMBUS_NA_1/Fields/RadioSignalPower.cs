/*
 * Single-byte, read-only field whose byte is read as a signed number. FieldBaseT<sbyte> calls the
 * hooks below to move between the raw byte and an sbyte.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// Радио сигнала мощность
    /// </summary>
    public class RadioSignalPower : FieldBaseT<sbyte>
    {
        public override byte Length
        {
            get { return 8; }
        }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.RadioSignalPower; }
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

            // Requires at least one byte. The cast keeps the bit pattern, so 0xC4 decodes to -60
            // and OnEncode turns -60 back into 0xC4.
            return (sbyte)data[0];
        }

        protected override byte[] OnEncode(sbyte value)
        {
            return new[] { (byte)value };
        }
    }
}
