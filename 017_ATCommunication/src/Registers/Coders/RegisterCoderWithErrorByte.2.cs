/*
 * Decodes length-prefixed registers in which a length byte of 0xFF marks a register reported as
 * erroneous, with no data after it. A length shorter than the register's own is accepted and
 * decoded from the bytes given; a longer one throws. Encoding, sizing and skipping of unsupported
 * registers come unchanged from RegisterCoderWithLength.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Registers.Coders
{
    public class RegisterCoderWithErrorByte : RegisterCoderWithLength
    {
        public RegisterCoderWithErrorByte(bool stopIfAnyRegisterHasError,
            byte emptyRegisterFiller, bool stopDecodingOnFirstEmptyRegister)
            : base(stopIfAnyRegisterHasError, emptyRegisterFiller, stopDecodingOnFirstEmptyRegister)
        {
        }

        public RegisterCoderWithErrorByte(bool stopIfAnyRegisterHasError)
            : base(stopIfAnyRegisterHasError)
        {
        }
        
        /// <summary>
        /// With length byte 0xFF, only that byte is consumed and the register is not decoded.
        /// Example: bytes 02 AA BB for a 4-byte register give a 2-byte slice, and pointer moves 3
        /// bytes.
        /// </summary>
        public override void DecodeRegister(IRegister register, byte[] sourceArray, ref int pointer,
            int lastIdx)
        {
            byte length = sourceArray[pointer];
            bool hasError = length == 0xFF;

            // move pointer 1B forward
            pointer++;

            if (length > register.Length && !hasError)
                throw new Exception(string.Format("Invalid register number: {0:X2}", register.Number));

            if(!hasError)
            {
                // The slice is clipped so that it never reaches past lastIdx.
                byte[] subArrayData = sourceArray.GetSubArray(pointer,
                    (pointer + length < lastIdx) ? length : (lastIdx - pointer));

                register.Decode(subArrayData);
                // Moves by the received length, the bytes the frame holds for this register.
                pointer += length;
            }
        }
    }
}
