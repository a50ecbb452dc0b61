/*
 * Base for registers holding one unsigned 32-bit value in a fixed 4 bytes. Decode and encode pass
 * the subclass's IsLittleEndian to the conversions, so both directions use the same byte order.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Registers
{
    public abstract class RegisterUInt32 : RegisterBuildInType<UInt32>
    {
        /// <summary>
        /// Length is fixed at 4; the setter discards any assigned value.
        /// </summary>
        public override Byte Length
        {
            get { return 4; }
            set { }
        }

        public override UInt32 MinValue
        {
            get { return UInt32.MinValue; }
        }

        public override UInt32 MaxValue
        {
            get { return UInt32.MaxValue; }
        }

        public abstract Boolean IsLittleEndian { get; }

        /// <summary>
        /// Reads the value from offset 0 of the data handed over by the register base.
        /// </summary>
        protected override UInt32 OnDecode(Byte[] data)
        {
            return data.ToUInt32(0, IsLittleEndian);
        }

        protected override Byte[] OnEncode(UInt32 value)
        {
            // Compares against the virtual MinValue and MaxValue, so a subclass overriding them
            // narrows the accepted range; with these defaults every UInt32 passes.
            if (value < MinValue || value > MaxValue)
                throw new ArgumentException(
                    string.Format("value is out of range <{0}, {1}>", MinValue, MaxValue));

            return value.GetBytes(IsLittleEndian);
        }
    }
}
