/*
 * Packs registers into one frame while keeping two limits: the sum of their occupied lengths stays
 * within a maximum frame length, and their count stays within a maximum register count. The caller
 * supplies how much frame space one register takes. It adds registers one at a time or in batches,
 * reads the accepted set from Registers, and calls Reset before filling the next frame. Registers
 * are keyed by number, so a number already accepted is ignored.
 */
using System;
using System.Collections.Generic;

namespace AT.Communication.Registers.Helpers
{
    internal class RegistersOccupiedLengthChecker
    {
        public readonly Dictionary<byte, IRegister> Registers;

        private readonly int _maxFrameLength;
        private readonly int _maxRegistersCount;
        private readonly Func<IRegister, int> _getOccupiedLength;

        /// <summary>
        /// Running total of the occupied length of accepted registers. The public setter lets
        /// callers start from a nonzero value; Reset puts it back to 0.
        /// </summary>
        public int CurrentFrameLength { get; set; }

        public RegistersOccupiedLengthChecker(int maxFrameLength,
            int maxRegistersCount, Func<IRegister, int> getOccupiedLength)
        {
            if (getOccupiedLength == null)
                throw new ArgumentNullException("getOccupiedLength");

            if (maxFrameLength < 1)
                throw new ArgumentOutOfRangeException("maxFrameLength");

            if (maxRegistersCount < 1)
                throw new ArgumentOutOfRangeException("maxRegistersCount");

            _maxFrameLength = maxFrameLength;
            _maxRegistersCount = maxRegistersCount;
            _getOccupiedLength = getOccupiedLength;

            Registers = new Dictionary<byte, IRegister>();
        }

        public void Reset()
        {
            Registers.Clear();
            CurrentFrameLength = 0;
        }

        /// <summary>
        /// All or nothing: duplicates within the batch or against accepted registers are skipped
        /// and the rest are summed. They are committed only if both limits hold; otherwise nothing
        /// changes and frameIsFull is true. Example: with max 10 and current 6, new registers
        /// occupying 3 and 2 give 11, so none is added. Unlike TryAddRegister, a batch that fills
        /// the frame exactly reports frameIsFull as false.
        /// </summary>
        public void TryAddRegisters(IEnumerable<IRegister> registers, out bool frameIsFull)
        {
            if (registers == null)
                throw new ArgumentNullException("registers");

            int cfl = CurrentFrameLength;
            var registersToAdd = new Dictionary<byte, IRegister>();
            int registersLength;

            foreach (IRegister r in registers)
            {
                if (registersToAdd.ContainsKey(r.Number) || Registers.ContainsKey(r.Number))
                    continue;

                int occupiedLength = _getOccupiedLength(r);
                cfl += occupiedLength;

                registersToAdd.Add(r.Number, r);
            }

            registersLength = Registers.Count + registersToAdd.Count;

            if (cfl <= _maxFrameLength && registersLength <= _maxRegistersCount)
            {
                CurrentFrameLength = cfl;

                foreach (KeyValuePair<byte, IRegister> p in registersToAdd)
                {
                    IRegister r = p.Value;
                    Registers.Add(r.Number, r);
                }

                frameIsFull = false;
            }
            else
            {
                frameIsFull = true;
            }
        }

        /// <summary>
        /// Adds one register if it fits; a number already present changes nothing and reports not
        /// full. Example: with max 10 and current 7, an occupied length of 3 gives 10, so the
        /// register is added and frameIsFull is true because the limit is reached. A register that
        /// does not fit is left out and also reports true.
        /// </summary>
        public void TryAddRegister(IRegister register, out bool frameIsFull)
        {
            if (register == null)
                throw new ArgumentNullException("register");

            int cfl = CurrentFrameLength;

            if (Registers.ContainsKey(register.Number))
            {
                frameIsFull = false;
                return;
            }

            int occupiedLength = _getOccupiedLength(register);
            cfl += occupiedLength;
            int registersLength = Registers.Count + 1;

            if (cfl <= _maxFrameLength && registersLength <= _maxRegistersCount)
            {
                CurrentFrameLength = cfl;
                Registers.Add(register.Number, register);
                frameIsFull = CurrentFrameLength == _maxFrameLength || Registers.Count == _maxRegistersCount;
            }
            else
            {
                frameIsFull = true;
            }
        }
    }
}
