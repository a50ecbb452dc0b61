using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Registers.Coders
{
    /// <summary>
    /// Implements class for encoding record data into byte array.
    /// </summary>
    /// <remarks>
    /// If register can not be encoded do not throw error
    /// else set data with index zero (previously was data length) to 255 value.
    /// </remarks>
    public class RegisterCoderWithErrorByte : RegisterCoderWithLength
    {
        public RegisterCoderWithErrorByte(bool stopIfAnyRegisterHasError, byte emptyRegisterFiller, bool stopDecodingOnFirstEmptyRegister)
            : base(stopIfAnyRegisterHasError, emptyRegisterFiller, stopDecodingOnFirstEmptyRegister)
        { }

        public RegisterCoderWithErrorByte(bool stopIfAnyRegisterHasError)
            : base(stopIfAnyRegisterHasError)
        { }

        public override void DecodeRegister(IRegister register, byte[] sourceArray, ref int pointer, int lastIdx)
        {
            byte len = sourceArray[pointer];
            // A length byte of 255 marks a register the device reports as failed, instead of a
            // data length.
            bool isError = (len == (byte)255);
            pointer = pointer + 1;

            // A length longer than the register is rejected unless it is the error marker.
            if (len > register.Length && !isError)
            {
                throw new Exception(string.Format("Invalid register number: {0:X2}", register.Number));
            }

            // On the error marker the register is not decoded, and only the marker byte is
            // consumed.
            if (!isError)
            {
                // Copies len bytes, cut short at lastIdx; for example, pointer 10, len 4 and
                // lastIdx 12 copy 2 bytes.
                byte[] data = ArrayExtension.GetSubArray(sourceArray, pointer, pointer + len < lastIdx ? len : lastIdx - pointer);
                register.Decode(data);

                // Advances by the len bytes the frame holds for this register.
                pointer += len;
            }
        }
    }
}
