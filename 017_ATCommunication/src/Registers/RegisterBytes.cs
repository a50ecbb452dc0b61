/*
 * Raw byte-array register: OnDecode returns the input array itself and OnEncode requires exactly
 * Length bytes, so Value and Data end up as the same array.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Registers
{
    public abstract class RegisterBytes : Register<byte[]>
    {
        public abstract byte InitializeValue { get; }

        protected override byte[] OnDecode(byte[] data)
        {
            return data;
        }

        protected override byte[] OnEncode(byte[] value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            if (value.Length != Length)
                throw new ArgumentException("value has invalid length");

            return value;
        }
    }
}
