/*
 * Base for registers holding one unsigned 64-bit value in a fixed 8 bytes. Decode and encode pass
 * the subclass's IsLittleEndian to the conversions, so both directions use the same byte order.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Registers
{
    public abstract class RegisterUInt64 : RegisterBuildInType<UInt64>
    {
        /// <summary>
        /// Length is fixed at 8; the setter discards any assigned value.
        /// </summary>
        public override Byte Length
        {
            get { return 8; }
            set { }
        }

        public override UInt64 MinValue
        {
            get { return UInt64.MinValue; }
        }

        public override UInt64 MaxValue
        {
            get { return UInt64.MaxValue; }
        }

        public abstract Boolean IsLittleEndian { get; }

        /// <summary>
        /// Reads the value from offset 0 of the data handed over by the register base.
        /// </summary>
        protected override UInt64 OnDecode(Byte[] data)
        {
            return data.ToUInt64(0, IsLittleEndian);
        }

        protected override Byte[] OnEncode(UInt64 value)
        {
            // Compares against the virtual MinValue and MaxValue, so a subclass overriding them
            // narrows the accepted range; with these defaults every UInt64 passes.
            if (value < MinValue || value > MaxValue)
                throw new ArgumentException(
                    string.Format("value is out of range <{0}, {1}>", MinValue, MaxValue));

            return value.GetBytes(IsLittleEndian);
        }
    }
}
