/*
 * Stores the value as four BCD digits, two per byte, which limits the range to 0 to 9999, the most
 * that two bytes can hold. The byte order follows IsLittleEndian.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Registers
{
    public abstract class RegisterUInt16Bcd : RegisterUInt16
    {
        public override ushort MinValue
        {
            get { return 0; }
        }

        public override ushort MaxValue
        {
            get { return 9999; }
        }

	    protected override ushort OnDecode(byte[] data)
        {
            return Bcd.ToUInt16(data, 0, 2, IsLittleEndian);
        }

        protected override byte[] OnEncode(ushort value)
        {
            if(value < MinValue || value > MaxValue)
                throw new ArgumentException(string.Format("value is out of range <{0}, {1}>", MinValue, MaxValue));

            return Bcd.GetBytes(value, IsLittleEndian, 2);
        }
    }
}
