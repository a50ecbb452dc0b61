/*
 * Treats the read-only register 3 as a BCD-coded number with IsLittleEndian set. Conversion goes
 * through Bcd in both directions, over the byte length supplied by RegisterUInt32.
 */
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Registers
{
    public class SerialNumber : RegisterUInt32
    {
        #region Properties - Overrides

        public sealed override bool IsLittleEndian
        {
            get { return true; }
        }
        public sealed override bool IsReadOnly
        {
            get { return true; }
        }
        public sealed override byte Number
        {
            get { return 3; }
        }

        #endregion

        #region Methods

        protected override uint OnDecode(byte[] data)
        {
            if (data.Length < Length)
            {
                throw new ArgumentOutOfRangeException(nameof(data));
            }
            return Bcd.ToUInt32(data, Length, IsLittleEndian);
        }

        protected override byte[] OnEncode(uint value)
        {
            return Bcd.GetBytes(value, IsLittleEndian, Length);
        }

        protected override void ValidateOnEncode(uint value)
        {
            // 99,999,999, the largest eight-digit decimal value, passes; 100,000,000 throws, and
            // then the base validation runs.
            if (value >= 100000000)
            {
                throw new ArgumentOutOfRangeException(nameof(value));
            }
            base.ValidateOnEncode(value);
        }
        #endregion

    }
}
