/*
 * One-byte register: it decodes the first byte of the input and encodes the value as a single-byte
 * array, over the full range of 0 to 255.
 */
using System;

namespace AT.Communication.Registers
{
    public abstract class RegisterByte : RegisterBuildInType<byte>
    {
        public override byte Length
        {
            get { return 1; }
            set { }
        }

        public override byte MinValue
        {
            get { return 0; }
        }

        public override byte MaxValue
        {
			get { return 255; }
        }

        protected override byte OnDecode(byte[] data)
        {
            return (data[0]);
        }

        protected override byte[] OnEncode(byte value)
        {
            // This check only fires if a subclass narrows MinValue or MaxValue.
            if (value < MinValue || value > MaxValue)
                throw new ArgumentException(string.Format("value is out of range <{0}, {1}>", MinValue, MaxValue));
            return new[] { value };
        }
    }
}
