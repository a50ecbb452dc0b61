/*
 * Read-only 16-bit count of reverse pulses. It converts between a ushort and bytes with the
 * conversion helpers and supplies its field number and bit length to FieldBaseT<ushort>.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// Число протекающих в обратном направлении импульсов
    /// </summary>
    public class NumberOfReversePulses : FieldBaseT<ushort>
    {
        public override byte Length
        {
            get { return 16; }
        }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.NumberOfReversePulses; }
        }

        public override PermissionTypes Permissions
        {
            get { return PermissionTypes.Read; }
        }

        /// <summary>
        /// Fewer than two bytes raise ArgumentOutOfRangeException. Decoding starts at offset 0 with
        /// the true flag, as GetBytes uses in OnEncode.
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
