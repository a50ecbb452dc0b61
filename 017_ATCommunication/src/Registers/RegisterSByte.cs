/*
 * One-byte signed register: the byte is read as two's complement in both directions, so byte 0xFF
 * decodes to -1 and -1 encodes to 0xFF.
 */
using System;

namespace AT.Communication.Registers
{
    public abstract class RegisterSByte : RegisterBuildInType<sbyte>
    {
        /// <summary>
        /// The setter is ignored, so Length stays 1.
        /// </summary>
        public override byte Length { get { return 1; } set { } }

        public override sbyte MinValue
        {
            get { return - 128; }
        }

        public override sbyte MaxValue
        {
            get { return 127; }
        }

        protected override sbyte OnDecode(byte[] data)
        {
            return (sbyte)data[0];
        }

        protected override byte[] OnEncode(sbyte value)
        {
            if (value < MinValue || value > MaxValue)
                throw new ArgumentException(string.Format("value is out of range <{0}, {1}>", MinValue, MaxValue));

            return new[] { (byte)value };
        }
    }
}
