/*
 * Writes an integer into a run of bits of a BitArray and reads such a run back, with the least
 * significant bit at startbit. A len of 0 means every bit from startbit to the end, and longer
 * counts are cut to the bits that remain.
 */
using System;
using System.Collections;

namespace Apt.Utils.Conversion
{
    public static class BitArrayConverter
    {
        public static void SetValue(Int32 val, BitArray bArray, Int32 len, Int32 startbit)
        {
            if (bArray == null)
            {
                throw new ArgumentNullException("bArray");
            }

            if (startbit < 0)
            {
                throw new ArgumentOutOfRangeException("startbit");
            }

            if (len < 0)
            {
                throw new ArgumentException("len");
            }

            // If startbit is at or past the end, the count is zero or negative and nothing is
            // written.
            var bitsCount = len == 0 ? bArray.Length - startbit : Math.Min(bArray.Length - startbit, len);

            for (Int32 i = 0; i < bitsCount; i++)
            {
                // Bit i of val goes to position startbit + i: val 5 with len 3 at startbit 2 sets
                // bits 2, 3, 4 to true, false, true.
                bArray[i + startbit] = ((val >> i) & 1) == 1;
            }
        }

        public static Int32 GetValue(BitArray bArray, Int32 len, Int32 startbit)
        {
            if (bArray == null)
            {
                throw new ArgumentNullException("bArray");
            }

            if (startbit < 0)
            {
                throw new ArgumentOutOfRangeException("startbit");
            }

            if (len < 0)
            {
                throw new ArgumentException("len");
            }

            Int32 result = 0;

            var bitsCount = len == 0 ? bArray.Length - startbit : Math.Min(bArray.Length - startbit, len);

            for (Int32 i = 0; i < bitsCount; i++)
            {
                // Mirrors SetValue, ORing bit startbit + i into bit i of the result.
                result |= bArray[i + startbit] ? 1 << i : 0;
            }

            return result;
        }
    }
}
