using AT.Communication.Exceptions;
using Apt.Utils.Conversion;
using System;
using System.Collections.Generic;

namespace AT.Communication.Registers.Coders
{
    /// <summary>
    /// Implements class for encoding record data into byte array.
    /// </summary>
    /// <remarks>
    /// Encoded registers have length as first byte in series.
    /// </remarks>
    public class RegisterCoderWithLength : RegisterCoder
    {
        public RegisterCoderWithLength(bool stopIfAnyRegisterHasError, byte emptyRegisterFiller, bool stopDecodingOnFirstEmptyRegister)
            : base(stopIfAnyRegisterHasError, emptyRegisterFiller, stopDecodingOnFirstEmptyRegister)
        { }        

        public RegisterCoderWithLength(bool stopIfAnyRegisterHasError)
            : base(stopIfAnyRegisterHasError)
        { }

        protected override void OnUnsupportedRegisterDetected(ref int pointer, UnsupportedRegister unsupportedRegister)
        {
            // Skips the length byte as well as the data; for example, a 4-byte unsupported
            // register moves the pointer by 5.
            pointer += unsupportedRegister.Length + 1;
        }

        /// <summary>
        /// Decodes data of register from start position to end position.
        /// </summary>
        /// <param name="register"></param>
        /// <param name="sourceArray"></param>
        /// <param name="pointer"></param>
        /// <param name="lastIdx"></param>
        /// <exception cref="RegisterException"></exception>
        public override void DecodeRegister(IRegister register, byte[] sourceArray, ref int pointer, int lastIdx)
        {
            // Each register is laid out as a number byte, a length byte and then the data; here
            // pointer is at the length byte.
            byte len = sourceArray[pointer];
            pointer++;

            // A length longer than expected throws before any data is read, so the register keeps
            // its previous value.
            if (len > register.Length)
            {
                throw new RegisterException(AtErrorCodes.RegisterHasIncorrectLength, register.Number,
                    new Exception(string.Format("(1) register number: {0}; register expected length: {1}; register received length: {2}",
                            register.Number, register.Length, len)));
            }
            
            // The copy is cut short at lastIdx; for example, pointer 10, len 4 and lastIdx 12 copy
            // 2 bytes.
            byte[] data = ArrayExtension.GetSubArray(sourceArray, pointer, pointer + len < lastIdx ? len : lastIdx - pointer);
            register.Decode(data);

            // A shorter length is decoded first and then reported; because the throw comes first,
            // the pointer is not advanced past the data.
            if (len != register.Length)
            {
                throw new RegisterException(AtErrorCodes.RegisterHasIncorrectLength, register.Number,
                    new Exception(string.Format("(2) register number: {0}; register expected length: {1}; register received length: {2}", 
                            register.Number, register.Length, len)));
            }
            pointer += register.Length;
        }

        /// <summary>
        /// Encodes data of register from start position to end position.
        /// </summary>
        /// <param name="register"></param>
        /// <param name="destinationArray"></param>
        /// <param name="pointer"></param>
        public override void EncodeRegister(IRegister register, byte[] destinationArray, ref int pointer)
        {
            // The prefix is always the register's fixed Length, so encoded frames never carry a
            // shorter length.
            destinationArray[pointer] = register.Length;
            pointer++;

            Array.Copy(register.Data, 0, destinationArray, pointer, register.Length);
            pointer += register.Length;
        }

        /// <summary>
        /// Gets length of data which are required for register which data are encode.
        /// This method returns length for basic rult: 1 byte is length.
        /// </summary>
        /// <param name="registers"></param>
        /// <returns></returns>
        public override int GetEncodedDataLength(ICollection<IRegister> registers)
        {
            var count = 0;
            foreach (var reg in registers)
            { count += reg.Length; }

            // Two bytes of overhead per register, for the number and the length; for example,
            // lengths 2 and 4 need 6 + 4 = 10 bytes.
            return count + 2 * registers.Count;
        }
    }
}
