/*
 * Fills one frame with registers under two limits, a maximum total length and a maximum register
 * count, where each register's length comes from a caller-supplied function. Registers holds the
 * accepted registers by number and CurrentFrameLength their summed length. TryAddRegister adds one
 * register, TryAddRegisters adds a group all or nothing, and Reset empties both so a new frame can
 * start.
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

        public int CurrentFrameLength { get; set; }

        public RegistersOccupiedLengthChecker(int maxFrameLength, int maxRegistersCount, Func<IRegister, int> getOccupiedLength)
        {
            if (getOccupiedLength == null)
            { throw new ArgumentNullException("getOccupiedLength"); }

            if (maxFrameLength < 1)
            { throw new ArgumentOutOfRangeException("maxFrameLength"); }

            if (maxRegistersCount < 1)
            { throw new ArgumentOutOfRangeException("maxRegistersCount"); }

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

        public void TryAddRegisters(IEnumerable<IRegister> registers, out bool frameIsFull)
        {
            if (registers == null)
            { throw new ArgumentNullException("registers"); }

            // Works on local copies, so the frame changes only if the whole chunk fits.
            var currentFrameLength = CurrentFrameLength;
            var currentChunk = new Dictionary<byte, IRegister>();
            int currentRegistersCount;

            foreach (var reg in registers)
            {
                // Duplicates inside the group and registers already in the frame are skipped and
                // add nothing to the length.
                if (currentChunk.ContainsKey(reg.Number))
                { continue; }

                if (Registers.ContainsKey(reg.Number))
                { continue; }

                int regLen = _getOccupiedLength(reg);
                
                currentFrameLength += regLen;
                currentChunk.Add(reg.Number, reg);
            }

            currentRegistersCount = Registers.Count + currentChunk.Count;

            // Example: max length 10, current 6, new lengths 3 and 2 give 11, so neither register
            // is added and frameIsFull is true. On success frameIsFull is false even when a limit
            // is reached exactly.
            if (currentFrameLength <= _maxFrameLength && currentRegistersCount <= _maxRegistersCount)
            {
                CurrentFrameLength = currentFrameLength;
                foreach (var registerPair in currentChunk)
                {
                    var reg = registerPair.Value;
                    Registers.Add(reg.Number, reg);
                }

                frameIsFull = false;
            }
            else
            {
                frameIsFull = true;
            }
        }

        public void TryAddRegister(IRegister register, out bool frameIsFull)
        {
            if (register == null)
            { throw new ArgumentNullException("register"); }

            // A register already in the frame counts as accepted and leaves the length unchanged.
            if (Registers.ContainsKey(register.Number))
            {
                frameIsFull = false;
                return;
            }

            int currentFrameLength = CurrentFrameLength;
            int regLen = _getOccupiedLength(register);
            currentFrameLength += regLen;
            int currentRegistersCount = Registers.Count + 1;

            if (currentFrameLength <= _maxFrameLength && currentRegistersCount <= _maxRegistersCount)
            {
                CurrentFrameLength = currentFrameLength;
                Registers.Add(register.Number, register);
                // Here frameIsFull is also true after a successful add that reaches a limit
                // exactly: max length 10, current 7, register length 3 gives 10, so the register
                // is added and the frame is full. So frameIsFull alone does not tell whether the
                // register was added.
                frameIsFull =
                    CurrentFrameLength == _maxFrameLength ||
                    Registers.Count == _maxRegistersCount;
            }
            else
            {
                // Rejected without changing the frame.
                frameIsFull = true;
            }
        }
    }
}
