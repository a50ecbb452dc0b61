/*
 * Base for registers holding one unsigned 16-bit value in a fixed 2 bytes. Decode and encode pass
 * the subclass's IsLittleEndian to the conversions, so both directions use the same byte order.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Registers
{
    public abstract class RegisterUInt16 : RegisterBuildInType<UInt16>
    {
        /// <summary>
        /// Length is fixed at 2; the setter discards any assigned value.
        /// </summary>
        public override Byte Length
        {
            get { return 2; }
            set { }
        }

        public override UInt16 MinValue
        {
            get { return UInt16.MinValue; }
        }

        public override UInt16 MaxValue
        {
            get { return UInt16.MaxValue; }
        }

        public abstract Boolean IsLittleEndian { get; }

        /// <summary>
        /// Reads the value from offset 0 of the data handed over by the register base.
        /// </summary>
        protected override UInt16 OnDecode(Byte[] data)
        {
            return data.ToUInt16(0, IsLittleEndian);
        }

        protected override Byte[] OnEncode(UInt16 value)
        {
            // Compares against the virtual MinValue and MaxValue, so a subclass overriding them
            // narrows the accepted range; with these defaults every UInt16 passes.
            if (value < MinValue || value > MaxValue)
                throw new ArgumentException(
                    string.Format("value is out of range <{0}, {1}>", MinValue, MaxValue));

            return value.GetBytes(IsLittleEndian);
        }
    }
}
