namespace AT.Conversion
{
    using System;
    using System.Collections;

    /// <summary>
    /// Binary to BitArray Converter.
    /// </summary>
    public static class BitArrayConverter
    {
        /// <summary>
        /// Set binary value to BitArray.
        /// </summary>
        /// <param name="val">Integer value to convert to BitArray.</param>
        /// <param name="bArray">BitArray.</param>
        /// <param name="len">The length of binary value.</param>
        /// <param name="startbit">The starting bit index of the BitArray at which the integer value begins.</param>
        public static void SetValue(int val, BitArray bArray, int len, int startbit){
            if (bArray == null) throw new ArgumentNullException("bArray");
            if (startbit < 0) throw new ArgumentOutOfRangeException("startbit");
            // The range must fit in the array. A negative len is not rejected here.
            if (startbit + len > bArray.Length) throw new ArgumentException("len");
            // A len of 0 means every bit from startbit to the end of the array.
            int length = (len == 0 ? bArray.Length - startbit : Math.Min(bArray.Length - startbit, len));
            for (int i = 0; i < length; i++) {
                // Bit i of val goes to position startbit + i, least significant bit first.
                // Example: val 5, len 3 sets true, false, true.
                bArray[i + startbit] = ((val >> i & 1) == 1 ? true : false);
            }
        }

        /// <summary>
        /// Get value from BitArray.
        /// </summary>
        /// <param name="bArray">BitArray.</param>
        /// <param name="len">The length of binary value.</param>
        /// <param name="startbit">he starting bit index of the BitArray at which the integer value begins.</param>
        /// <returns>Binary value.</returns>
        public static int GetValue(BitArray bArray, int len, int startbit){
            if (bArray == null) throw new ArgumentNullException("bArray");
            if (startbit < 0) throw new ArgumentOutOfRangeException("startbit");
            // The range must fit in the array. A len of 0 reads up to the end.
            if (startbit + len > bArray.Length) throw new ArgumentException("len");
            int result = 0;
            int length = (len == 0 ? bArray.Length - startbit : Math.Min(bArray.Length - startbit, len));
            for (int i = 0; i < length; i++) {
                // Position startbit + i becomes bit i of the result, least significant bit first.
                // This is the inverse of SetValue.
                result |= (bArray[i + startbit] ? 1 << i : 0);
            }
            return result;
        }
    }
}
