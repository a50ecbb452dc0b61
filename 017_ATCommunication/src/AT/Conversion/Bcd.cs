using System;

namespace AT.Conversion
{
    /// <summary>
    /// BCD conversion.
    /// </summary>
    public class Bcd
    {
        /// <summary>
        /// Convert packed BCD to decimal with stop byte code 0xF.
        /// </summary>
        /// <param name="bcd">Packed BCD.</param>
        /// <param name="index">The index of the first byte to convert.</param>
        /// <param name="length">The number of bytes to convert.</param>
        /// <param name="littleEndian">Specifies big or little endian.</param>
        /// <returns>Binary decimal value.</returns>
        public static decimal BcdToDecimalWithStopByte(byte[] bcd, int index, int length, bool littleEndian) {
            // Each byte is read high nibble first, then low nibble, and the first 0xF nibble ends
            // the number. Bytes go from the last byte back when littleEndian is true and in array
            // order when it is false. Example: {0x12, 0x3F} with littleEndian false gives 123.
            decimal decimalValue = 0;
            for (int i = index; i < index + length; i++) {
                // Maps the loop counter to a byte position. For little endian it walks from index +
                // length - 1 down to index.
                int j = littleEndian ? (index + length - 1) - (i - index) : i;
                byte item = bcd[j];
                // The variable named lo holds the high nibble here, because that nibble is the
                // earlier digit.
                byte lo = (byte)(item >> 4);
                // A stop nibble in the high half ends the number before the low nibble of the same
                // byte is read.
                if (lo == 0x0F) break;
                decimalValue = decimalValue * 10 + lo;
                byte hi = (byte)(item & 0x0F);
                // A stop nibble in the low half ends the number after this byte's first digit has
                // been taken.
                if (hi == 0x0F) break;
                decimalValue = decimalValue * 10 + hi;
            }
            // An empty range, or a stop nibble in the very first position, returns 0.
            return decimalValue;
        }

        /// <summary>
        /// Convert decimal to packed BCD with stop byte code 0xF.
        /// </summary>
        /// <param name="value">Decimal value to convert.</param>
        /// <param name="littleEndian">Specifies big or little endian.</param>
        /// <param name="length">The required length of BCD value.</param>
        /// <returns>Packed BCD.</returns>
        public static byte[] DecimalToBcdWithStopByte(decimal value, bool littleEndian, int length) {
            // The new array starts as all zero, so bytes the conversion does not reach stay 0x00.
            byte[] bcd = new byte[length];
            // This writes into the whole new array, starting at offset 0.
            DecimalToBcdWithStopByte(value, littleEndian, length, bcd, 0);
            return bcd;
        }

        /// <summary>
        /// Convert decimal to packed BCD with stop byte code 0xF.
        /// </summary>
        /// <param name="value">Decimal value to convert.</param>
        /// <param name="littleEndian">Specifies big or little endian.</param>
        /// <param name="length">The required length of BCD value.</param>
        /// <param name="destinationArray">
        /// The array for packed BCD to copy to.
        /// </param>
        /// <param name="destinationIndex">
        /// The index in destinationArray at which the packed BCD begins.
        /// </param>
        public static void DecimalToBcdWithStopByte(decimal value, bool littleEndian, int length, byte[] destinationArray, int destinationIndex) {
            if (destinationArray == null) throw new ArgumentNullException("destinationArray");
            // The range must fit inside destinationArray before any byte is written. The length is
            // not checked against the number of digits.
            if (destinationIndex > destinationArray.Length - length || destinationIndex < 0) throw new ArgumentOutOfRangeException("destinationIndex");
            byte hi, lo;
            int digitCount = 0;
            // Counts the decimal digits of the integer part. Example: 123 passes temp = 1, 10 and
            // 100, so digitCount is 3. A value below 1 gives 0.
            decimal temp = 1;
            while (temp <= value) {
                temp *= 10;
                digitCount++;
            }
            if (littleEndian) {
                int index = destinationIndex;
                // With fewer digits than bytes, the first byte written holds the least significant
                // digit in its high nibble and the stop code 0xF in its low nibble.
                if (digitCount < length) {
                    lo = (byte)(value % 10);
                    // Decimal division keeps the fraction (123 / 10 = 12.3), and the byte cast
                    // drops it. This is why the loop tests value < 1 to tell when the integer
                    // digits are used up, rather than testing for 0.
                    value /= 10;
                    destinationArray[index] = (byte)((lo << 4) | 0x0F);
                    index++;
                    if (index == destinationIndex + length) return;
                }
                // Each pass packs the next two digits, lower digit in the low nibble. Example,
                // little endian, length 2, value 123: the first pass writes 0x23 and the second
                // writes 0x01, giving {0x23, 0x01}.
                while (true) {
                    lo = (byte)(value % 10);
                    value /= 10;
                    // When only one digit is left, it is written alone in the low nibble and the
                    // high nibble is 0.
                    if (value < 1) {
                        destinationArray[index] = lo;
                        break;
                    }
                    hi = (byte)(value % 10);
                    value /= 10;
                    destinationArray[index] = (byte)((hi << 4) | lo);
                    // Stops right after writing, so the index never moves past a byte that
                    // received no digits. Bytes not reached keep their previous contents.
                    if (value < 1) break;
                    index++;
                }
            }
            else {
                // Big endian fills from the last byte of the range backwards, so the least
                // significant digits end up at the highest index.
                int index = (length - 1) + destinationIndex;
                // This mirrors the little endian branch: the byte holding the stop nibble is the
                // last byte of the range.
                if (digitCount < length) {
                    lo = (byte)(value % 10);
                    value /= 10;
                    destinationArray[index] = (byte)((lo << 4) | 0x0F);
                    index--;
                    if (index < destinationIndex) return;
                }
                // Same digit packing as the little endian branch, with the index moving down
                // instead of up.
                while (true) {
                    lo = (byte)(value % 10);
                    value /= 10;
                    if (value < 1) {
                        destinationArray[index] = lo;
                        break;
                    }
                    hi = (byte)(value % 10);
                    value /= 10;
                    destinationArray[index] = (byte)((hi << 4) | lo);
                    if (value < 1) break;
                    index--;
                }
            }
        }

        /// <summary>
        /// Convert one decimal byte(max 99) to packed BCD.
        /// </summary>
        /// <param name="value">Decimal byte to convert.</param>
        /// <returns>Packed BCD byte.</returns>
        public static byte GetByte(int value) {
            // Only the last two decimal digits are kept. Example: 47 becomes 0x47, and 147 also
            // becomes 0x47.
            int lo = value % 10;
            // Subtracting lo before dividing gives the tens digit of value % 100.
            return (byte)((((value % 100 - (int)lo) / 10) << 4) | lo);
        }

        /// <summary>
        /// Convert decimal to packed BCD.
        /// </summary>
        /// <param name="value">Decimal value to convert.</param>
        /// <param name="byteCount">The length of packed BCD to convert.</param>
        /// <param name="littleEndian">Specifies whether to convert to packed BCD by little or big endian.</param>
        /// <returns>Packed BCD byte array.</returns>
        public static byte[] GetBytes(int value, int byteCount, bool littleEndian) {
            // A fresh zeroed array is filled from offset 0 with exactly byteCount bytes.
            byte[] bcd = new byte[byteCount];
            GetBytes(value, littleEndian, bcd, 0, byteCount);
            return bcd;
        }

        /// <summary>
        /// Convert decimal to packed BCD.
        /// </summary>
        /// <param name="bcd">Integer value to convert.</param>
        /// <param name="littleEndian">Specifies whether to convert to packed BCD by little or big endian.</param>
        /// <returns>Packed BCD bytes.</returns>
        public static byte[] GetBytes(int bcd, bool littleEndian) {
            // Uses a fixed width of 4 bytes, which is room for 8 decimal digits.
            byte[] bytes = new byte[4];
            // Calls the int overload, so the same range checks and digit packing apply.
            GetBytes(bcd, littleEndian, bytes, 0, 4);
            return bytes;
        }

        /// <summary>
        /// Convert an unsigned integer(max 9999999) to packed BCD.
        /// </summary>
        /// <param name="value">An unsigned integer to convert.</param>
        /// <param name="littleEndian">Specifies whether to convert to packed BCD by little or big endian.</param>
        /// <param name="destinationArray">An array of packed BCD bytes.</param>
        /// <param name="destinationIndex">The index in destinationArray at which packed BCD begins.</param>
        /// <param name="byteCount">The number of bytes to convert to packed BCD.</param>
        public static void GetBytes(ushort value, bool littleEndian, byte[] destinationArray, int destinationIndex, int byteCount) {
            if (destinationArray == null) throw new ArgumentNullException("destinationArray");
            if (destinationIndex < 0) throw new ArgumentOutOfRangeException("destinationIndex", "destinationIndex can't be less than zero");
            if (byteCount < 0) throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be less than zero");
            // Three bytes hold six digits, which covers every ushort value (at most 5 digits).
            if (byteCount > 3) throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be greater than 3");
            // The range must fit inside the array before anything is written.
            if (destinationIndex + byteCount > destinationArray.Length) throw new ArgumentException("array was not long enough", "destinationArray");
            byte hi, lo;
            // The output order is set by comparing the requested order with the host's byte order,
            // not by littleEndian alone. On a little endian host, littleEndian true writes the
            // least significant digit pair at the lowest index.
            if (BitConverter.IsLittleEndian == littleEndian) {
                for (int i = destinationIndex, n = destinationIndex + byteCount; i < n; i++) {
                    // Each byte takes the next two decimal digits, lower digit in the low nibble.
                    // Digits beyond byteCount * 2 are dropped, and leftover bytes get 0x00.
                    // Example: 1234 over 2 bytes in ascending order gives {0x34, 0x12}.
                    lo = (byte)(value % 10);
                    value /= 10;
                    hi = (byte)(value % 10);
                    value /= 10;
                    destinationArray[i] = (byte)(hi << 4 | lo);
                }
            }
            else {
                // The reverse order puts the least significant digit pair at the highest index, so
                // 1234 over 2 bytes gives {0x12, 0x34}.
                for (int i = destinationIndex + (byteCount-1); i >= destinationIndex; i--) {
                    lo = (byte)(value % 10);
                    value /= 10;
                    hi = (byte)(value % 10);
                    value /= 10;
                    destinationArray[i] = (byte)(hi << 4 | lo);
                }
            }
        }

        /// <summary>
        /// Convert unsigned integer(max 9999999) to packed BCD.
        /// </summary>
        /// <param name="value">An unsigned integer to convert.</param>
        /// <param name="littleEndian">Determines whether to convert to packed BCD by little or big endian.</param>
        /// <param name="byteCount">Value length.</param>
        /// <returns>Packed BCD bytes.</returns>
        public static byte[] GetBytes(ushort value, bool littleEndian, int byteCount) {
            // A fresh zeroed array is filled from offset 0.
            byte[] bytes = new byte[byteCount];
            GetBytes(value, littleEndian, bytes, 0, byteCount);
            return bytes;
        }

        /// <summary>
        /// Convert integer(max 7777777) to packed BCD.
        /// </summary>
        /// <param name="value">An integer to convert.</param>
        /// <param name="littleEndian">Determines whether to convert to packed BCD by little or big endian.</param>
        /// <param name="destinationArray">An array of packed BCD bytes.</param>
        /// <param name="destinationIndex">Index in destinationArray at which packed BCD begins.</param>
        /// <param name="byteCount">The number of bytes to convert to packed BCD.</param>
        public static void GetBytes(short value, bool littleEndian, byte[] destinationArray, int destinationIndex, int byteCount) {
            if (destinationArray == null) throw new ArgumentNullException("destinationArray");
            if (destinationIndex < 0) throw new ArgumentOutOfRangeException("destinationIndex", "destinationIndex can't be less than zero");
            if (byteCount < 0) throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be less than zero");
            // Three bytes hold six digits, which covers the five digits of a short.
            if (byteCount > 3) throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be greater than 3");
            if (destinationIndex + byteCount > destinationArray.Length) throw new ArgumentException("array was not long enough", "destinationArray");
            byte hi, lo;
            // The order rule is the same as in the ushort overload: the requested order is
            // compared with the host's byte order.
            if (BitConverter.IsLittleEndian == littleEndian) {
                for (int i = destinationIndex, n = destinationIndex + byteCount; i < n; i++) {
                    lo = (byte)(value % 10);
                    value /= 10;
                    hi = (byte)(value % 10);
                    value /= 10;
                    destinationArray[i] = (byte)(hi << 4 | lo);
                }
            }
            else {
                for (int i = destinationIndex + (byteCount-1); i >= destinationIndex; i--) {
                    lo = (byte)(value % 10);
                    value /= 10;
                    hi = (byte)(value % 10);
                    value /= 10;
                    destinationArray[i] = (byte)(hi << 4 | lo);
                }
            }
        }

        /// <summary>
        /// Convert integer(max 7777777) to packed BCD.
        /// </summary>
        /// <param name="value">An integer to convert.</param>
        /// <param name="littleEndian">Determines whether to convert to packed BCD by little or big endian.</param>
        /// <param name="byteCount">Value length.</param>
        /// <returns>Packed BCD bytes.</returns>
        public static byte[] GetBytes(short value, bool littleEndian, int byteCount) {
            // A fresh zeroed array is filled from offset 0.
            byte[] bytes = new byte[byteCount];
            GetBytes(value, littleEndian, bytes, 0, byteCount);
            return bytes;
        }

        /// <summary>
        /// Convert an unsigned integer(max 777777777) to packed BCD.
        /// </summary>
        /// <param name="value">An unsigned integer to convert.</param>
        /// <param name="littleEndian">Determines whether to convert to packed BCD by little or big endian.</param>
        /// <param name="destinationArray">An array of packed BCD bytes.</param>
        /// <param name="destinationIndex">Index in destinationArray at which packed BCD begins.</param>
        /// <param name="byteCount">The number of bytes to convert to packed BCD.</param>
        public static void GetBytes(uint value, bool littleEndian, byte[] destinationArray, int destinationIndex, int byteCount) {
            if (destinationArray == null) throw new ArgumentNullException("destinationArray");
            if (destinationIndex < 0) throw new ArgumentOutOfRangeException("destinationIndex", "destinationIndex can't be less than zero");
            if (byteCount < 0) throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be less than zero");
            // Five bytes hold ten digits, which covers every uint value.
            if (byteCount > 5) throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be greater than 5");
            if(destinationIndex+byteCount > destinationArray.Length)throw new ArgumentException("array was not long enough", "destinationArray");
            byte hi, lo;
            // The order rule is the same as in the other overloads: the requested order is
            // compared with the host's byte order.
            if (BitConverter.IsLittleEndian == littleEndian) {
                for (int i = destinationIndex, n = destinationIndex + byteCount; i < n; i++) {
                    lo = (byte)(value % 10);
                    value /= 10;
                    hi = (byte)(value % 10);
                    value /= 10;
                    destinationArray[i] = (byte)(hi << 4 | lo);
                }
            }
            else {
                for (int i = destinationIndex + (byteCount-1); i >= destinationIndex; i--) {
                    lo = (byte)(value % 10);
                    value /= 10;
                    hi = (byte)(value % 10);
                    value /= 10;
                    destinationArray[i] = (byte)(hi << 4 | lo);
                }
            }
        }

        /// <summary>
        /// Convert an unsigned integer(max 777777777) to packed BCD.
        /// </summary>
        /// <param name="value">An unsigned integer to convert.</param>
        /// <param name="littleEndian">Determines whether to convert to packed BCD by little or big endian.</param>
        /// <param name="byteCount">Value length.</param>
        /// <returns>Packed BCD bytes.</returns>
        public static byte[] GetBytes(uint value, bool littleEndian, int byteCount) {
            // A fresh zeroed array is filled from offset 0.
            byte[] bytes = new byte[byteCount];
            GetBytes(value, littleEndian, bytes, 0, byteCount);
            return bytes;
        }

        /// <summary>
        /// Convert an unsigned integer(max 99999999) to packed BCD.
        /// </summary>
        /// <param name="value">An unsigned integer to convert.</param>
        /// <param name="littleEndian">Determines whether to convert to packed BCD by little or big endian.</param>
        /// <returns>Packed BCD bytes.</returns>
        public static byte[] GetBytes(uint value, bool littleEndian) {
            // Uses a fixed width of 4 bytes, which is 8 digits. Higher digits of the value are
            // dropped.
            byte[] bytes = new byte[4];
            GetBytes(value, littleEndian, bytes, 0, 4);
            return bytes;
        }

        /// <summary>
        /// Convert an integer(max 77777777) to packed BCD.
        /// </summary>
        /// <param name="value">An integer to convert.</param>
        /// <param name="littleEndian">Determines whether to convert to packed BCD by little or big endian.</param>
        /// <param name="destinationArray">An array of packed BCD bytes.</param>
        /// <param name="destinationIndex">Index in destinationArray at which packed BCD begins.</param>
        /// <param name="byteCount">The number of bytes to convert to packed BCD.</param>
        public static void GetBytes(int value, bool littleEndian, byte[] destinationArray, int destinationIndex, int byteCount) {
            if (destinationArray == null) throw new ArgumentNullException("destinationArray");
            if (destinationIndex < 0) throw new ArgumentOutOfRangeException("destinationIndex", "destinationIndex can't be less than zero");
            if (byteCount < 0) throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be less than zero");
            // Five bytes hold ten digits, which covers the digit count of any int.
            if (byteCount > 5) throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be greater than 5");
            if (destinationIndex + byteCount > destinationArray.Length) throw new ArgumentException("array was not long enough", "destinationArray");
            byte hi, lo;
            // The order rule is the same as in the other overloads: the requested order is
            // compared with the host's byte order.
            if (BitConverter.IsLittleEndian == littleEndian) {
                for (int i = destinationIndex, n = destinationIndex + byteCount; i < n; i++) {
                    lo = (byte)(value % 10);
                    value /= 10;
                    hi = (byte)(value % 10);
                    value /= 10;
                    destinationArray[i] = (byte)(hi << 4 | lo);
                }
            }
            else {
                for (int i = destinationIndex + (byteCount-1); i >= destinationIndex; i--) {
                    lo = (byte)(value % 10);
                    value /= 10;
                    hi = (byte)(value % 10);
                    value /= 10;
                    destinationArray[i] = (byte)(hi << 4 | lo);
                }
            }

        }

        /// <summary>
        /// Convert an integer(max 77777777) to packed BCD.
        /// </summary>
        /// <param name="value">An integer to convert.</param>
        /// <param name="littleEndian">Determines whether to convert to packed BCD by little or big endian.</param>
        /// <param name="byteCount">Value length.</param>
        /// <returns>Packed BCD bytes.</returns>
        public static byte[] GetBytes(int value, bool littleEndian, int byteCount) {
            // A fresh zeroed array is filled from offset 0.
            byte[] bytes = new byte[byteCount];
            GetBytes(value, littleEndian, bytes, 0, byteCount);
            return bytes;
        }

        /// <summary>
        /// Convert integer(max 7777) to packed BCD.
        /// </summary>
        /// <param name="value">An integer to convert.</param>
        /// <param name="littleEndian">Determines whether to convert to packed BCD by little or big endian.</param>
        /// <returns>Packed BCD bytes.</returns>
        public static byte[] GetBytes(short value, bool littleEndian) {
            // Uses a fixed width of 2 bytes, which is 4 digits. Higher digits of the value are
            // dropped.
            byte[] bytes = new byte[2];
            GetBytes(value, littleEndian, bytes, 0, 2);
            return bytes;
        }

        /// <summary>
        /// Convert an unsinged integer(max 99999999999999999999) to packed BCD.
        /// </summary>
        /// <param name="value">An unsinged integer to convert.</param>
        /// <param name="littleEndian">Determines whether to convert to packed BCD by little or big endian.</param>
        /// <param name="destinationArray">An array of packed BCD bytes.</param>
        /// <param name="destinationIndex">Index in destinationArray at which packed BCD begins.</param>
        /// <param name="byteCount">The number of bytes to convert to packed BCD.</param>
        public static void GetBytes(ulong value, bool littleEndian, byte[] destinationArray, int destinationIndex, int byteCount) {
            if (destinationArray == null) throw new ArgumentNullException("destinationArray");
            if (destinationIndex < 0) throw new ArgumentOutOfRangeException("destinationIndex", "destinationIndex can't be less than zero");
            if (byteCount < 0) throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be less than zero");
            // Ten bytes hold twenty digits, which covers every ulong value.
            if (byteCount > 10) throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be greater than 10");
            if (destinationIndex + byteCount > destinationArray.Length) throw new ArgumentException("array was not long enough", "destinationArray");
            byte hi, lo;
            // The order rule is the same as in the other overloads: the requested order is
            // compared with the host's byte order.
            if (BitConverter.IsLittleEndian == littleEndian) {
                for (int i = destinationIndex, n = destinationIndex + byteCount; i < n; i++) {
                    lo = (byte)(value % 10);
                    value /= 10;
                    hi = (byte)(value % 10);
                    value /= 10;
                    destinationArray[i] = (byte)(hi << 4 | lo);
                }
            }
            else {
                for (int i = destinationIndex + (byteCount-1); i >= destinationIndex; i--) {
                    lo = (byte)(value % 10);
                    value /= 10;
                    hi = (byte)(value % 10);
                    value /= 10;
                    destinationArray[i] = (byte)(hi << 4 | lo);
                }
            }
        }

        /// <summary>
        /// Convert a unsinged integer to packed BCD.
        /// </summary>
        /// <param name="value">An unsinged integer to convert.</param>
        /// <param name="littleEndian">Determines whether to convert to packed BCD by little or big endian.</param>
        /// <param name="byteCount">Value length.</param>
        /// <returns>Packed BCD bytes.</returns>
        public static byte[] GetBytes(ulong value, bool littleEndian, int byteCount) {
            // A fresh zeroed array is filled from offset 0.
            byte[] bytes = new byte[byteCount];
            GetBytes(value, littleEndian, bytes, 0, byteCount);
            return bytes;
        }

        #region packed BCD to decimal
        /// <summary>
        /// Convert packed BCD to decimal.
        /// </summary>
        /// <param name="bcd">Packed BCD.</param>
        /// <param name="index">The index of the first byte to convert.</param>
        /// <param name="length">The number of bytes to convert.</param>
        /// <param name="littleEndian">Specifies big or little endian.</param>
        /// <returns>Decimal value.</returns>
        public static decimal ToDecimalWithCheck(byte[] bcd, int index, int length, bool littleEndian) {
            if (bcd == null) throw new ArgumentNullException("bcd");
            if (index < 0) throw new ArgumentOutOfRangeException("index", "index can't be less than zero");
            if (length < 0) throw new ArgumentOutOfRangeException("length", "byteCount can't be less than zero");
            // The whole range is checked before any byte is read.
            if (index + length > bcd.Length) throw new ArgumentException("array was not long enough", "bcd");
            decimal value = 0;
            for (int i = index; i < index + length; i++) {
                // Unlike the other readers here, this one uses littleEndian directly and ignores
                // the host byte order. When littleEndian is true the last byte is the most
                // significant. Example: {0x34, 0x12} read little endian gives 1234.
                int j = littleEndian ? (index + length - 1) - (i - index) : i;
                byte item = bcd[j];
                int hi = item >> 4, lo = item & 0x0F;
                // Any nibble from A to F throws a FormatException, except a low stop nibble 0xF.
                if (hi > 9 || (lo > 9 && lo != 0x0F)) throw new FormatException("BCD unknown format");
                if (lo == 0x0F) {
                    value = value * 10 + hi;
                }
                else {
                    // Each byte shifts the running value left by two decimal places. An empty
                    // range returns 0.
                    value = value * 100 + hi * 10 + lo;
                }
            }
            return value;
        }
        #endregion

        #region packed BCD to real signed int
        /// <summary>
        /// Convert packed BCD to real int.
        /// </summary>
        /// <param name="bcd">Packed BCD.</param>
        /// <returns>Signed int.</returns>
        public static int ToInt32(byte[] bcd) {
            // Reads the whole array in the order that littleEndian false selects.
            return Bcd.ToInt32(bcd, 0, bcd.Length, false);
        }

        /// <summary>
        /// Convert one packed BCD byte with value 00-99 to real int
        /// </summary>
        /// <param name="bcd">Packed BCD.</param>
        /// <returns>Signed int.</returns>
        public static int ToInt32(byte bcd) {
            // No digit check is done here. A nibble from A to F adds 10 to 15 instead of failing.
            // Example: 0x42 gives 42.
            int hi = (bcd >> 4);
            int lo = (bcd & 0x0F);
            return hi * 10 + lo;
        }

        /// <summary>
        /// Convert one packed BCD byte with value 00-99 to real byte
        /// </summary>
        /// <param name="bcd">Packed BCD.</param>
        /// <returns>Byte value.</returns>
        public static byte ToInt8(byte bcd) {
            // The result is at most 15 * 10 + 15 = 165, so it always fits in a byte.
            return (byte)Bcd.ToInt32(bcd);
        }

        /// <summary>
        /// Convert packed BCD to real int.
        /// </summary>
        /// <param name="bcd">Packed BCD.</param>
        /// <param name="byteCount">The number of bytes to convert.</param>
        /// <param name="littleEndian">Specifies big or little endian.</param>
        /// <returns>Signed int.</returns>
        public static int ToInt32(byte[] bcd, int byteCount, bool littleEndian) {
            // Reads from offset 0.
            return Bcd.ToInt32(bcd, 0, byteCount, littleEndian);
        }

        /// <summary>
        /// Convert packed BCD to real int.
        /// </summary>
        /// <param name="bcd">Packed BCD.</param>
        /// <param name="littleEndian">Specifies little or big endian.</param>
        /// <returns>Signed int.</returns>
        public static int ToInt32(byte[] bcd, bool littleEndian) {
            // Reads the whole array, so the array may be at most 5 bytes long.
            return Bcd.ToInt32(bcd, 0, bcd.Length, littleEndian);
        }

        /// <summary>
        /// Convert packed BCD to real int.
        /// </summary>
        /// <param name="bcd">Packed BCD.</param>
        /// <param name="startIndex">The starting index of the packed BCD bytes.</param>
        /// <param name="byteCount">The number of bytes to convert.</param>
        /// <param name="littleEndian">Specifies little or big endian.</param>
        /// <returns>Signed int.</returns>
        public static int ToInt32(byte[] bcd, int startIndex, int byteCount, bool littleEndian) {
            if (bcd == null) throw new ArgumentNullException("bcd");
            if (startIndex < 0) throw new ArgumentOutOfRangeException("startIndex", "startIndex can't be less than zero");
            if (byteCount < 0) throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be less than zero");
            // Five bytes is ten digits, the most this method accepts. The int accumulator is not
            // checked for overflow.
            if (byteCount > 5) throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be greater than 5");
            if (startIndex + byteCount > bcd.Length) throw new ArgumentException("array was not long enough", "bcd");
            int value = 0;
            int hi, lo;
            // The most significant byte is chosen by comparing the requested order with the host's
            // byte order, matching how GetBytes writes. On a little endian host with littleEndian
            // true, the highest index is read first.
            if (BitConverter.IsLittleEndian == littleEndian) {
                for (int i = startIndex + (byteCount-1); i >= startIndex; i--) {
                    byte item = bcd[i];
                    hi = (item >> 4);
                    lo = (item & 0x0F);
                    // Nibbles are not validated, so A to F add 10 to 15. An empty range returns 0.
                    value = value * 100 + (hi * 10) + lo;
                }
            }
            else {
                // The other order reads the lowest index first, so {0x12, 0x34} gives 1234.
                for (int i = startIndex, n = startIndex + byteCount; i < n; i++) {
                    byte item = bcd[i];
                    hi = (item >> 4);
                    lo = (item & 0x0F);
                    value = value * 100 + (hi * 10) + lo;
                }
            }
            return value;
        }
        #endregion

        #region packed BCD to unsigned int
        /// <summary>
        /// Convert packed BCD to signed long int.
        /// </summary>
        /// <param name="bcd">Packed BCD.</param>
        /// <param name="count">The number of bytes to convert.</param>
        /// <param name="littleEndian">Specifies big or little endian.</param>
        /// <returns>Signed long int.</returns>
        public static long ToInt64(byte[] bcd, int count, bool littleEndian) {
            // Reads from offset 0, and the unsigned result is reinterpreted as signed.
            return (long)Bcd.ToUInt64(bcd, 0, count, littleEndian);
        }

        /// <summary>
        /// Convert packed BCD to unsigned short int.
        /// </summary>
        /// <param name="bcd">Packed BCD.</param>
        /// <param name="startIndex">The starting index of the packed BCD bytes.</param>
        /// <param name="byteCount">The number of bytes to convert.</param>
        /// <param name="littleEndian">Specifies little or big endian.</param>
        /// <returns>Unsigned short int.</returns>
        public static ushort ToUInt16(byte[] bcd, int startIndex, int byteCount, bool littleEndian) {
            if (bcd == null) throw new ArgumentNullException("bcd");
            if (startIndex < 0) throw new ArgumentOutOfRangeException("startIndex", "startIndex can't be less than zero");
            if (byteCount < 0) throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be less than zero");
            // Three bytes is six digits.
            if (byteCount > 3) throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be greater than 3");
            if (startIndex + byteCount > bcd.Length) throw new ArgumentException("array was not long enough", "bcd");
            // The sum is cast back to ushort after every byte, so results above 65535 wrap.
            ushort value = 0;
            ushort hi, lo;
            // The order rule is the same as in ToInt32: the requested order is compared with the
            // host's byte order.
            if (BitConverter.IsLittleEndian == littleEndian) {
                for (int i = startIndex + (byteCount - 1); i >= startIndex; i--) {
                    byte item = bcd[i];
                    hi = (ushort)(item >> 4);
                    lo = (ushort)(item & 0x0F);
                    value = (ushort)((value * 100) + (hi * 10) + lo);
                }
            }
            else {
                for (int i = startIndex, n = startIndex + byteCount; i < n; i++) {
                    byte item = bcd[i];
                    hi = (ushort)(item >> 4);
                    lo = (ushort)(item & 0x0F);
                    value = (ushort)((value * 100) + (hi * 10) + lo);
                }
            }
            return value;
        }

        /// <summary>
        /// Convert packed BCD to signed short int.
        /// </summary>
        /// <param name="bcd">Packed BCD.</param>
        /// <param name="startIndex">The starting index of the packed BCD bytes.</param>
        /// <param name="byteCount">The number of bytes to convert.</param>
        /// <param name="littleEndian">Specifies little or big endian.</param>
        /// <returns>Signed short int.</returns>
        public static short ToInt16(byte[] bcd, int startIndex, int byteCount, bool littleEndian) {
            // The ushort result is reinterpreted as short, so values from 32768 to 65535 come out
            // negative.
            return (short)ToUInt16(bcd, startIndex, byteCount, littleEndian);
        }

        /// <summary>
        /// Convert packed BCD to unsigned int.
        /// </summary>
        /// <param name="bcd">Packed BCD.</param>
        /// <returns>Unsigned int.</returns>
        public static uint ToUInt32(uint bcd) {
            // Each nibble of the uint is one decimal digit, with the top nibble being the most
            // significant. Example: 0x12345678 gives 12345678. Nibbles are not validated.
            return 0
                + (((bcd & 0xF0000000) >> 28)) * 10000000
                + (((bcd & 0x0F000000) >> 24)) * 1000000
                + (((bcd & 0x00F00000) >> 20)) * 100000
                + (((bcd & 0x000F0000) >> 16)) * 10000
                + (((bcd & 0x0000F000) >> 12)) * 1000
                + (((bcd & 0x00000F00) >> 8)) * 100
                + (((bcd & 0x000000F0) >> 4)) * 10
                + (((bcd & 0x0000000F)));
        }

        /// <summary>
        /// Convert packed BCD to unsigned int.
        /// </summary>
        /// <param name="bcd">Packed BCD.</param>
        /// <param name="byteCount">The number of bytes to convert.</param>
        /// <param name="littleEndian">Specifies big or little endian.</param>
        /// <returns>Unsigned int.</returns>
        public static uint ToUInt32(byte[] bcd, int byteCount, bool littleEndian) {
            // Reads from offset 0.
            return Bcd.ToUInt32(bcd, 0, byteCount, littleEndian);
        }

        /// <summary>
        /// Convert packed BCD to unsigned int.
        /// </summary>
        /// <param name="bcd">Packed BCD.</param>
        /// <param name="littleEndian">Specifies little or big endian.</param>
        /// <returns>Unsigned int.</returns>
        public static uint ToUInt32(byte[] bcd, bool littleEndian) {
            // Reads the whole array, so the array may be at most 5 bytes long.
            return Bcd.ToUInt32(bcd, 0, bcd.Length, littleEndian);
        }

        /// <summary>
        /// Convert packed BCD to unsigned int.
        /// </summary>
        /// <param name="bcd">Packed BCD.</param>
        /// <param name="startIndex">The starting index of the packed BCD bytes.</param>
        /// <param name="byteCount">The number of bytes to convert.</param>
        /// <param name="littleEndian">Specifies little or big endian.</param>
        /// <returns>Unsigned int.</returns>
        public static uint ToUInt32(byte[] bcd, int startIndex, int byteCount, bool littleEndian) {
            if (bcd == null) throw new ArgumentNullException("bcd");
            if (startIndex < 0) throw new ArgumentOutOfRangeException("startIndex", "startIndex can't be less than zero");
            if (byteCount < 0) throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be less than zero");
            if (byteCount > 5) throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be greater than 5");
            if (startIndex + byteCount > bcd.Length) throw new ArgumentException("array was not long enough", "bcd");
            uint value = 0;
            uint hi, lo;
            // The order rule is the same as in ToInt32: the requested order is compared with the
            // host's byte order.
            if (BitConverter.IsLittleEndian == littleEndian) {
                for (int i = startIndex + (byteCount - 1); i >= startIndex; i--) {
                    byte item = bcd[i];
                    hi = (uint)(item >> 4);
                    lo = (uint)(item & 0x0F);
                    // The uint arithmetic is not checked, so ten digits above 4294967295 wrap.
                    value = (uint)(value * 100 + hi * 10 + lo);
                }
            }
            else {
                for (int i = startIndex, n = startIndex + byteCount; i < n; i++) {
                    byte item = bcd[i];
                    hi = (uint)(item >> 4);
                    lo = (uint)(item & 0x0F);
                    value = (uint)(value * 100 + hi * 10 + lo);
                }
            }
            return value;
        }

        /// <summary>
        /// Convert packed BCD to unsigned long int.
        /// </summary>
        /// <param name="bcd">Packed BCD.</param>
        /// <param name="byteCount">The number of bytes to convert.</param>
        /// <param name="littleEndian">Specifies little or big endian.</param>
        /// <returns>Unsigned long int.</returns>
        public static ulong ToUInt64(byte[] bcd, int byteCount, bool littleEndian) {
            // Reads from offset 0.
            return Bcd.ToUInt64(bcd, 0, byteCount, littleEndian);
        }

        /// <summary>
        /// Convert packed BCD to unsigned long int.
        /// </summary>
        /// <param name="bcd">Packed BCD.</param>
        /// <param name="littleEndian">Specifies little or big endian.</param>
        /// <returns>Unsigned long int.</returns>
        public static ulong ToUInt64(byte[] bcd, bool littleEndian) {
            // Reads the whole array, so the array may be at most 10 bytes long.
            return Bcd.ToUInt64(bcd, 0, bcd.Length, littleEndian);
        }

        /// <summary>
        /// Convert packed BCD to signed int.
        /// </summary>
        /// <param name="bcd">Packed BCD.</param>
        /// <param name="startIndex">The starting index of the packed BCD bytes.</param>
        /// <param name="byteCount">The number of bytes to convert.</param>
        /// <param name="littleEndian">Specifies little or big endian.</param>
        /// <returns>Signed int.</returns>
        public static long ToInt64(byte[] bcd, int startIndex, int byteCount, bool littleEndian) {
            // The unsigned result is reinterpreted as signed.
            return (long)Bcd.ToUInt64(bcd, startIndex, byteCount, littleEndian);
        }

        /// <summary>
        /// Convert packed BCD to unsigned long int.
        /// </summary>
        /// <param name="bcd">Packed BCD.</param>
        /// <param name="startIndex">The starting index of the packed BCD bytes.</param>
        /// <param name="byteCount">The number of bytes to convert.</param>
        /// <param name="littleEndian">Specifies little or big endian.</param>
        /// <returns>Unsigned long int.</returns>
        public static ulong ToUInt64(byte[] bcd, int startIndex, int byteCount, bool littleEndian) {
            if (bcd == null) throw new ArgumentNullException("bcd");
            if (startIndex < 0) throw new ArgumentOutOfRangeException("startIndex", "startIndex can't be less than zero");
            if (byteCount < 0) throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be less than zero");
            if (byteCount > 10) throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be greater than 10");
            if (startIndex + byteCount > bcd.Length) throw new ArgumentException("array was not long enough", "bcd");
            ulong value = 0;
            ulong hi, lo;
            // The order rule is the same as in ToInt32: the requested order is compared with the
            // host's byte order.
            if (BitConverter.IsLittleEndian == littleEndian) {
                for (int i = startIndex + (byteCount - 1); i >= startIndex; i--) {
                    byte item = bcd[i];
                    hi = (ulong)(item >> 4);
                    lo = (ulong)(item & 0x0F);
                    // The ulong arithmetic is not checked, so values above the ulong range wrap.
                    value = (ulong)(value * 100 + hi * 10 + lo);
                }
            }
            else {
                for (int i = startIndex, n = startIndex + byteCount; i < n; i++) {
                    byte item = bcd[i];
                    hi = (ulong)(item >> 4);
                    lo = (ulong)(item & 0x0F);
                    value = (ulong)(value * 100 + hi * 10 + lo);
                }
            }
            return value;
        }

        /// <summary>
        /// Convert packed BCD to unsigned ulong int. including length and format checking.
        /// </summary>
        /// <param name="bcd">Packed BCD.</param>
        /// <param name="startIndex">The starting index of the packed BCD bytes.</param>
        /// <param name="byteCount">The number of bytes to convert.</param>
        /// <param name="littleEndian">Specifies little or big endian.</param>
        /// <returns>Unsigned long int.</returns>
        public static ulong BcdToUInt64IntWithCheck(byte[] bcd, int startIndex, int byteCount, bool littleEndian) {
            if (bcd == null) throw new ArgumentNullException("bcd");
            if (startIndex < 0) throw new ArgumentOutOfRangeException("startIndex", "startIndex can't be less than zero");
            if (byteCount < 0) throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be less than zero");
            if (byteCount > 10) throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be greater than 10");
            if (startIndex + byteCount > bcd.Length) throw new ArgumentException("array was not long enough", "bcd");
            ulong value = 0;
            ulong hi, lo;
            // The byte order rule matches ToUInt64. Unlike ToDecimalWithCheck, it depends on the
            // host byte order.
            if (BitConverter.IsLittleEndian == littleEndian) {
                for (int i = startIndex + (byteCount - 1); i >= startIndex; i--) {
                    byte item = bcd[i];
                    hi = (ulong)(item >> 4);
                    lo = (ulong)(item & 0x0F);
                    // Any nibble above 9 throws before it can change the value, so a
                    // FormatException means no result is returned.
                    if (hi > 9 || lo > 9) throw new FormatException("BCD unknown format");
                    value = (ulong)(value * 100 + hi * 10 + lo);
                }
            }
            else {
                for (int i = startIndex, n = startIndex + byteCount; i < n; i++) {
                    byte item = bcd[i];
                    hi = (ulong)(item >> 4);
                    lo = (ulong)(item & 0x0F);
                    if (hi > 9 || lo > 9) throw new FormatException("BCD unknown format");
                    value = (ulong)(value * 100 + hi * 10 + lo);
                }
            }
            return value;
        }
        #endregion
    }
}
