/*
 * Four-byte signed register that uses the full int range, with the byte order chosen by
 * IsLittleEndian in both directions.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Registers
{
    public abstract class RegisterInt32 : RegisterBuildInType<int>
    {
        public override byte Length { get { return 4; } set { } }
        public abstract bool IsLittleEndian { get; }

        public override int MinValue
        {
            get { return Int32.MinValue; }
        }

        public override int MaxValue
        {
            get { return Int32.MaxValue; }
        }

        protected override int OnDecode(byte[] data)
        {
            // Reads Data, not the data argument. Register<T>.Decode assigns Data before it calls
            // OnDecode, so both hold the same bytes at that point.
            return BitConverterExtension.ToInt32(Data, 0, IsLittleEndian);
        }

        protected override byte[] OnEncode(int value)
        {
            if (value < MinValue || value > MaxValue)
                throw new ArgumentException(string.Format("value is out of range <{0}, {1}>", MinValue, MaxValue));

            return BitConverterExtension.GetBytes(value, IsLittleEndian);
        }
    }
}
