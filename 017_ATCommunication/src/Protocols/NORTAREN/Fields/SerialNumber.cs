/*
 * Converts a read-write serial number, field number 15, to and from four bytes of binary-coded
 * decimal, two decimal digits per byte.
 */
using System;
using AT.Communication.Protocols.NORTAREN.Fields.Bases;

namespace AT.Communication.Protocols.NORTAREN.Fields
{
    public class SerialNumber : FieldBaseT<uint>
    {
        public override byte Length
        {
            get
            {
                return 32;
            }
        }
        public override byte Number
        {
            get
            {
                return 15;
            }
        }
        public override PermissionTypes Permissions
        {
            get
            {
                return PermissionTypes.Read | PermissionTypes.Write;
            }
        }

        protected override uint OnDecode(byte[] data)
        {
            // Four bytes of valid BCD hold eight digits, so decoded values run from 0 to 99999999;
            // shorter input throws ArgumentOutOfRangeException.
            if (data.Length < 4)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            return Conversion.Bcd.ToUInt32(data, 0, 4, true);
        }
        /// <summary>
        /// Passes the same four-byte length and true flag as the decoder.
        /// </summary>
        protected override byte[] OnEncode(uint value)
        {
            return Conversion.Bcd.GetBytes(value, true, 4);
        }
    }
}
