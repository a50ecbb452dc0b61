/*
 * Adds a length byte between each register's number and its data, so the layout is number, length,
 * data. Decoding checks the received length against the register's fixed Length, encoding writes
 * that Length, and the size and skip calculations count the extra byte.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Exceptions;
using Apt.Utils.Conversion;

namespace AT.Communication.Registers.Coders
{
    public class RegisterCoderWithLength : RegisterCoder
    {
        public RegisterCoderWithLength(bool stopIfAnyRegisterHasError,
            byte emptyRegisterFiller, bool stopDecodingOnFirstEmptyRegister)
            : base(stopIfAnyRegisterHasError, emptyRegisterFiller, stopDecodingOnFirstEmptyRegister)
        {
        }

        public RegisterCoderWithLength(bool stopIfAnyRegisterHasError)
            : base(stopIfAnyRegisterHasError)
        {
        }

        /// <summary>
        /// Skips the length byte and the declared data of an unsupported register: a declared
        /// length of 3 moves pointer 4 bytes.
        /// </summary>
        protected override void OnUnsupportedRegisterDetected(ref int pointer, UnsupportedRegister unsupportedRegister)
        {
            pointer += unsupportedRegister.Length + 1;
        }

        /// <summary>
        /// Example: for a 2-byte register with pointer at bytes 02 AA BB, it decodes AA BB and
        /// leaves pointer 3 bytes on. A larger received length throws before decoding. A smaller
        /// one is still decoded from the shorter slice and then throws.
        /// </summary>
        public override void DecodeRegister(IRegister register, byte[] sourceArray, ref int pointer,
            int lastIdx)
        {
            byte length = sourceArray[pointer];
            pointer++;

            if (length > register.Length)
                throw new RegisterException(AtErrorCodes.RegisterHasIncorrectLength, register.Number,
                    new Exception(string.Format(
                        "(1) register number: {0}; register expected length: {1}; register received length: {2}",
                        register.Number, register.Length, length)));

            byte[] subArrayData = sourceArray.GetSubArray(pointer,
                (pointer + length < lastIdx) ? length : (lastIdx - pointer));

            register.Decode(subArrayData);
            if (length != register.Length)
                throw new RegisterException(AtErrorCodes.RegisterHasIncorrectLength, register.Number,
                    new Exception(string.Format(
                        "(2) register number: {0}; register expected length: {1}; register received length: {2}",
                        register.Number, register.Length, length)));

            // Reached only when the received length equals Length, so this advances exactly by the
            // received length.
            pointer += register.Length;
        }

        public override void EncodeRegister(IRegister register, byte[] destinationArray, ref int pointer)
        {
            destinationArray[pointer] = register.Length;
            pointer++;

            System.Array.Copy(register.Data, 0, destinationArray, pointer, register.Length);
            pointer += register.Length;
        }

        public override int GetEncodedDataLength(ICollection<IRegister> registers)
        {
            int length = 0;
            foreach(IRegister r in registers)
                length += r.Length;

            // Each register costs a number byte, a length byte and its data: registers of lengths
            // 2 and 4 need 6 + 2 * 2 = 10 bytes.
            return length + 2 * registers.Count;
        }
    }
}
