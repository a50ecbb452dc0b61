/*
 * Two-byte signed register that uses the full short range. The subclass picks the byte order
 * through IsLittleEndian, which BitConverterExtension uses for both decoding and encoding.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Registers
{
    public abstract class RegisterInt16 : RegisterBuildInType<short>
    {
        /// <summary>
        /// The setter is ignored, so Length stays 2.
        /// </summary>
        public override byte Length { get { return 2; } set { } }
        public abstract bool IsLittleEndian { get; }

        public override short MinValue
        {
            get { return Int16.MinValue; }
        }

        public override short MaxValue
        {
            get { return Int16.MaxValue; }
        }

        protected override short OnDecode(byte[] data)
        {
            return BitConverterExtension.ToInt16(data, 0, IsLittleEndian);
        }

        protected override byte[] OnEncode(short value)
        {
            // This check only fires if a subclass narrows the bounds.
            if (value < MinValue || value > MaxValue)
                throw new ArgumentException(string.Format("value is out of range <{0}, {1}>", MinValue, MaxValue));

            return BitConverterExtension.GetBytes(value, IsLittleEndian);
        }
    }
}
