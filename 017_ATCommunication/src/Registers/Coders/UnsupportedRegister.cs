/*
 * Keeps the registers a device does not support, each with the number of data bytes it takes, so a
 * decoder can skip their data instead of failing. UnsupportedRegisters holds one entry per number
 * in a dictionary. RegisterCoder.Decode looks up an unknown number through Get and passes the
 * entry to OnUnsupportedRegisterDetected, which advances the pointer by Length, plus one byte in
 * the length-prefixed coder.
 */
using System;
using System.Collections.Generic;

namespace AT.Communication.Registers.Coders
{
    /// <summary>
    /// Unsupported register.
    /// </summary>
    public class UnsupportedRegister
    {
        /// <summary>
        /// Register number.
        /// </summary>
        public byte Number
        {
            get;
            private set;
        }

        /// <summary>
        /// Unsupported register data length.
        /// </summary>
        public int Length
        {
            get;
            private set;
        }

        /// <summary>
        /// Internal, so code outside the assembly creates entries through
        /// UnsupportedRegisters.Add(number, length).
        /// </summary>
        internal UnsupportedRegister(byte number, int length)
        {
            Number = number;
            Length = length;
        }
    }

    /// <summary>
    /// Unsupported registers object.
    /// </summary>
    public class UnsupportedRegisters : IEnumerable<UnsupportedRegister>
    {
        Dictionary<byte, UnsupportedRegister> _registers;

        public UnsupportedRegisters()
        {
            _registers = new Dictionary<byte, UnsupportedRegister>();
        }

        public void Add(byte number, int length)
        {
            Add(new UnsupportedRegister(number, length));
        }

        public void Add(UnsupportedRegister unsupportedRegister)
        {
            if (unsupportedRegister == null)
            { throw new ArgumentNullException(nameof(unsupportedRegister)); }

            // Dictionary.Add throws ArgumentException for a number already present, so each number
            // can be registered only once.
            _registers.Add(unsupportedRegister.Number, unsupportedRegister);
        }

        public bool Contains(byte number)
        {
            return _registers.ContainsKey(number);
        }

        public UnsupportedRegister Get(byte number)
        {
            UnsupportedRegister unsupportedRegister;
            // TryGetValue leaves the out value null for a missing number, so Get returns null
            // rather than throwing; Decode then raises RegisterNotFound.
            _registers.TryGetValue(number, out unsupportedRegister);
            return unsupportedRegister;
        }

        public IEnumerator<UnsupportedRegister> GetEnumerator()
        {
            return _registers.Values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _registers.Values.GetEnumerator();
        }
    }
}
