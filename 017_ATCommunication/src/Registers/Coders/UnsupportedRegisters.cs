/*
 * Lists register numbers that have no register object, each with the data length the coders skip
 * when they meet it in a frame. Entries are keyed by number in a dictionary. Get returns null for
 * numbers not listed, and enumeration yields the stored entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace AT.Communication.Registers.Coders
{
    public class UnsupportedRegister
    {
        public byte Number { get; private set; }
        public int Length { get; private set; }

        /// <summary>
        /// The constructor is internal, so outside code creates entries through
        /// UnsupportedRegisters.Add.
        /// </summary>
        internal UnsupportedRegister(byte number, int length)
        {
            Number = number;
            Length = length;
        }
    }

    public class UnsupportedRegisters : IEnumerable<UnsupportedRegister>
    {
        private Dictionary<byte, UnsupportedRegister> _registers;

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
                throw new ArgumentNullException("unsupportedRegister");

            // Dictionary.Add throws when the number is already listed, so each number can be added
            // once.
            _registers.Add(unsupportedRegister.Number, unsupportedRegister);
        }

        public bool Contains(byte number)
        {
            return _registers.ContainsKey(number);
        }

        /// <summary>
        /// TryGetValue leaves ur null when the number is absent, and the coders then throw
        /// RegisterNotFound.
        /// </summary>
        public UnsupportedRegister Get(byte number)
        {
            UnsupportedRegister ur;
            _registers.TryGetValue(number, out ur);

            return ur;
        }

        public IEnumerator<UnsupportedRegister> GetEnumerator()
        {
            return _registers.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _registers.Values.GetEnumerator();
        }
    }
}
