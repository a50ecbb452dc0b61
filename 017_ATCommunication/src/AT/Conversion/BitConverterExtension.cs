using System;

namespace AT.Conversion
{
    /// <summary>
    /// Static methods that provide some useful methods to convert base value types
    /// between each other.
    /// </summary>
    public static class BitConverterExtension
    {
        /// <summary>
        /// Reads lenght packed-decimal bytes, two digits per byte, with the high nibble as the tens
        /// digit. With littleEndian true the byte at index is the most significant: {0x12, 0x34}
        /// gives 1234. With false the order is reversed: the same bytes give 3412. Arguments are
        /// not range-checked here.
        /// </summary>
        public static int BCDToInt(byte[] bcd, int index, int lenght, bool littleEndian)
        {
            int value = 0;
            for (int i = index; i < index + lenght; i++)
            {
                // Mirrors the position inside the range so that the last byte is read first.
                int ri = littleEndian ? i : index + (lenght - 1) - (i - index);
                byte b = bcd[ri];
                int hn = (b >> 4);
                int ln = (b & 0x0F);
                // Each byte adds two decimal digits. Nibbles above 9 are not rejected and simply
                // add their numeric value.
                value = value * 100 + hn * 10 + ln;
            }
            return value;
        }

        /// <summary>
        /// Packs value as BCD in a four-byte int. 1234 becomes 0x1234 on a little-endian host,
        /// because BCDToBytes(false) puts the low digit pair first and ToInt32 reads it back in
        /// host order.
        /// </summary>
        public static int IntToBCDInt(int value)
        {
            byte[] bcd = new byte[4];
            Array.Copy(BCDToBytes(value, false), 0, bcd, 0, 4);

            return BitConverter.ToInt32(bcd, 0);
        }

        /// <summary>
        /// Reads each nibble as one decimal digit, most significant first: 0x00001234 gives 1234.
        /// Nibbles above 9 produce a sum that is not a real decimal value.
        /// </summary>
        public static uint BCDIntToInt(uint value)
        {
            return 0
                + 10000000 * ((0xF0000000 & value) >> 28)
                + 1000000 * ((0x0F000000 & value) >> 24)
                + 100000 * ((0x00F00000 & value) >> 20)
                + 10000 * ((0x000F0000 & value) >> 16)
                + 1000 * ((0x0000F000 & value) >> 12)
                + 100 * ((0x00000F00 & value) >> 8)
                + 10 * ((0x000000F0 & value) >> 4)
                + 1 * (0x0000000F & value);
        }

        /// <summary>
        /// Converts four bytes of byte array starting at startIndex to float
        /// with specified endian.
        /// </summary>
        /// <returns>Returns float.</returns>
        public static float ToSingle(byte[] value, int startIndex, bool littleEndian)
        {
            // When the requested order matches the host, the bytes are read in place. Otherwise
            // four bytes are copied and reversed so the caller's array is left unchanged.
            if (BitConverter.IsLittleEndian == littleEndian)
            {
                return BitConverter.ToSingle(value, startIndex);
            }
            else
            {
                byte[] tmp = ArrayExtension.Copy(value, startIndex, 4);
                Array.Reverse(tmp);
                return BitConverter.ToSingle(tmp, 0);
            }
        }

        /// <summary>
        /// Same scheme as ToSingle, over eight bytes.
        /// </summary>
        public static double ToDouble(byte[] value, int startIndex, bool littleEndian)
        {
            if (BitConverter.IsLittleEndian == littleEndian)
            {
                return BitConverter.ToDouble(value, startIndex);
            }
            else
            {
                byte[] tmp = ArrayExtension.Copy(value, startIndex, 8);
                Array.Reverse(tmp);
                return BitConverter.ToDouble(tmp, 0);
            }
        }

        /// <summary>
        /// Returns the specified float value as an array of bytes in big/little-endian
        /// format, specified by littleEndian parameter.
        /// </summary>
        public static byte[] GetBytes(float value, bool littleEndian)
        {
            byte[] array = new byte[4];
            GetBytes(value, littleEndian, array, 0);
            return array;
        }

        /// <summary>
        /// Returns the specified double value as an array of bytes in big/little-endian
        /// format, specified by littleEndian parameter.
        /// </summary>
        public static byte[] GetBytes(double value, bool littleEndian)
        {
            // BitConverter returns bytes in host order. They are reversed only when the requested
            // order differs.
            byte[] bytes = BitConverter.GetBytes(value);

            if (BitConverter.IsLittleEndian != littleEndian)
            {
                Array.Reverse(bytes);
            }

            return bytes;
        }

        /// <summary>
        /// Encodes the decimal digits of val as packed BCD in four bytes, which holds at most eight
        /// digits. Higher digits are dropped.
        /// </summary>
        public static byte[] BCDToBytes(int val, bool littleEndian)
        {
            byte[] val_bytes = new byte[4];

            // Little-endian here means the least significant digit pair goes in byte 3. 1234 gives
            // {0x00, 0x00, 0x12, 0x34}.
            if (littleEndian)
            {
                for (int i = 3; i >= 0; i--)
                {
                    // The first remainder is the units digit, so it takes the low nibble. The next
                    // digit takes the high nibble.
                    byte hi = (byte)(val % 10);
                    val /= 10;

                    byte lo = (byte)(val % 10);
                    val /= 10;

                    val_bytes[i] = (byte)(lo << 4 | hi);

                    // Stops once every digit has been written. The bytes that were not reached
                    // stay zero.
                    if (val == 0)
                    {
                        break;
                    }
                }
            }
            else
            {
                // The other order puts the least significant digit pair in byte 0. 1234 gives
                // {0x34, 0x12, 0x00, 0x00}.
                for (int i = 0; i < 4; i++)
                {
                    byte hi = (byte)(val % 10);
                    val /= 10;

                    byte lo = (byte)(val % 10);
                    val /= 10;

                    val_bytes[i] = (byte)(lo << 4 | hi);

                    if (val == 0)
                    {
                        break;
                    }
                }
            }

            return val_bytes;
        }

        /// <summary>
        /// Joins each byte in the given base, with no padding, and puts the separator only between
        /// bytes. {1, 0xAB} in base 16 with "-" gives "1-ab". An empty array gives an empty string.
        /// </summary>
        public static string ToString(byte[] array, int toBase, string separator)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            bool useSeparator = !string.IsNullOrEmpty(separator);
            System.Text.StringBuilder sb = new System.Text.StringBuilder(array.Length * 8);

            int i = 0;
            // Stops before the last byte so that no separator follows it.
            for (; i < array.Length - 1; i++)
            {
                sb.Append(Convert.ToString(array[i], toBase));
                if (useSeparator)
                {
                    sb.Append(separator);
                }
            }

            // Guards against an empty array, where i is 0 and there is no byte to read.
            if (array.Length != 0)
            {
                sb.Append(Convert.ToString(array[i], toBase));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Hex digits of the struct's bytes in host order, with no separator and no padding.
        /// </summary>
        public static string ToString<T>(T @struct, int toBase) where T : struct
        {
            return ToString(GetBytes(@struct, BitConverter.IsLittleEndian), toBase, string.Empty);
        }

        /// <summary>
        /// Performs marshaling of the specified value type structure into the array of bytes.
        /// </summary>
        /// <typeparam name="T">Type of the value type structure.</typeparam>
        /// <param name="struct">The structure to marshal.</param>
        /// <param name="littleEndian">Specify true if marshal as little-endian, false
        /// as big.</param>
        /// <returns>The array of bytes, result of marshal of the structure.</returns>
        /// <remarks>Returns byte representation of the struct, as in big-endian as
        /// little-endian depending to the current CPU supported.
        /// The struct could has alignment information in "StructLayout" attribute,
        /// data in the struct can be represented using different alignment.</remarks>
        public static byte[] GetBytes<T>(T @struct, bool littleEndian) where T : struct
        {
            // Size is the marshaled size, including padding from StructLayout, which can differ
            // from the managed size.
            int size = System.Runtime.InteropServices.Marshal.SizeOf(@struct);
            byte[] buffer = new byte[size];
            IntPtr ptr = IntPtr.Zero;
            try
            {
                ptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(size);
                System.Runtime.InteropServices.Marshal.StructureToPtr(@struct, ptr, false); //the unmanaged memory is fresh, so there is nothing old to delete
                System.Runtime.InteropServices.Marshal.Copy(ptr, buffer, 0, size);
            }
            finally
            {
                // The finally block frees the unmanaged buffer even when StructureToPtr or Copy
                // throws. The Zero check covers a failed AllocHGlobal.
                if (ptr != IntPtr.Zero)
                {
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);
                }
            }

            // Reverses the whole byte image, not each field, so for a struct with more than one
            // field the field order is reversed too.
            if (BitConverter.IsLittleEndian != littleEndian)
            {
                Array.Reverse(buffer);
            }

            return buffer;
        }

        /// <summary>
        /// Same decoding as BCDToInt, with argument checks first.
        /// </summary>
        [Obsolete("Please, use 'BCDToInt instead'")]
        public static int BcdToInt(byte[] bcd, int index, int lenght, bool littleEndian)
        {
            if (bcd == null)
            {
                throw new ArgumentNullException("bcd");
            }

            if (index < 0)
            {
                throw new IndexOutOfRangeException("index");
            }

            // This check runs before the negative length check, so a negative lenght that fits
            // this test reaches the next check.
            if (index + lenght > bcd.Length)
            {
                throw new IndexOutOfRangeException("index");
            }

            if (lenght < 0)
            {
                throw new ArgumentOutOfRangeException("lenght", "lenght can't be less than zero");
            }

            int value = 0;
            for (int i = index; i < index + lenght; i++)
            {
                int ri = littleEndian ? i : index + (lenght - 1) - (i - index);
                byte b = bcd[ri];
                int hn = (b >> 4);
                int ln = (b & 0x0F);
                value = value * 100 + hn * 10 + ln;
            }
            return value;
        }

        /// <summary>
        /// Reverse order of bits in specified byte value.
        /// </summary>
        /// <returns>Reversed value.</returns>
        public static byte ReverseBits(byte value)
        {
            // Reverses the bit order with one multiply, one mask and one modulo. The multiply lays
            // five copies of the byte side by side, the mask keeps a single bit from each copy in
            // its mirrored position, and the modulo by 1023 adds the 10-bit groups together into
            // one byte. For example, 0x01 gives 0x80 and 0x03 gives 0xC0.
            return (byte)((value * 0x0202020202UL & 0x010884422010UL) % 1023);
        }

        /// <summary>
        /// Convert string with IPv4 address from N.N.N.N format, where N is number
        /// from 0 to 255 to array with 4 values.
        /// </summary>
        public static byte[] StringToIpAddressBytes(string ipString)
        {
            // The byte order written depends on the host order. See the overload below.
            byte[] array = new byte[4];
            StringToIpAddressBytes(ipString, array, 0);
            return array;
        }

        /// <summary>
        /// Writes four octets parsed from N.N.N.N text. byte.Parse throws on text that is not a
        /// number or on a value above 255. Text with fewer than four parts throws on indexing, and
        /// parts after the fourth are ignored.
        /// </summary>
        public static void StringToIpAddressBytes(string ipString, byte[] destinationArray, int destinationIndex)
        {
            if (destinationArray == null)
            {
                throw new ArgumentNullException("destinationArray");
            }

            // Four bytes must fit from destinationIndex.
            if (destinationIndex > destinationArray.Length - 4 || destinationIndex < 0)
            {
                throw new ArgumentOutOfRangeException("destinationIndex");
            }

            string[] octets = ipString.Split('.');

            if (BitConverter.IsLittleEndian)
            {
                destinationArray[destinationIndex] = byte.Parse(octets[0]);
                destinationArray[destinationIndex + 1] = byte.Parse(octets[1]);
                destinationArray[destinationIndex + 2] = byte.Parse(octets[2]);
                destinationArray[destinationIndex + 3] = byte.Parse(octets[3]);
            }
            else
            {
                destinationArray[destinationIndex] = byte.Parse(octets[3]);
                destinationArray[destinationIndex + 1] = byte.Parse(octets[2]);
                destinationArray[destinationIndex + 2] = byte.Parse(octets[1]);
                destinationArray[destinationIndex + 3] = byte.Parse(octets[0]);
            }
        }

        /// <summary>
        /// Splits byte into array of the values of its set bits, lowest first.
        /// </summary>
        public static byte[] ByteToBytesArr(byte val)
        {
            // Returns one entry per set bit, holding that bit's value. 0x05 gives {1, 4}, and 0
            // gives an empty array.
            System.Collections.Generic.List<byte> arrBytes = new System.Collections.Generic.List<byte>();

            byte bytepos = 1;
            while (val > 0)
            {
                if ((val & 1) > 0)
                {
                    arrBytes.Add(bytepos);
                }

                val >>= 1;
                // bytepos only reaches 128 while val is non-zero, so it never overflows the byte.
                bytepos *= 2;
            }

            return arrBytes.ToArray();
        }

        /// <summary>
        /// Returns the specified unsigned 32-bit integer value in big-endian
        /// byte format.
        /// </summary>
        public static byte[] GetBytes(uint value)
        {
            // The overloads without an endian flag use big-endian.
            return GetBytes(value, false);
        }

        /// <summary>
        /// Returns the specified unsigned 32-bit integer value as an array of bytes 
        /// in big/little-endian format, specified by littleEndian parameter.
        /// </summary>
        public static void GetBytes(uint value, bool littleEndian, byte[] destinationArray, int destinationIndex)
        {
            if (destinationArray == null)
            {
                throw new ArgumentNullException("destinationArray");
            }

            if (destinationIndex < 0)
            {
                throw new ArgumentOutOfRangeException("destinationIndex", "startIndex can't be less than zero");
            }

            // Four bytes must fit from destinationIndex, otherwise an ArgumentException is thrown
            // before anything is written.
            if (destinationIndex + 4 > destinationArray.Length)
            {
                throw new ArgumentException("array was not long enough", "destinationArray");
            }

            // Bytes are taken with shifts. The flag is compared with the host order, so
            // littleEndian true writes the low byte first only on a little-endian host.
            if (BitConverter.IsLittleEndian == littleEndian)
            {
                destinationArray[destinationIndex] = (byte)(value);
                destinationArray[destinationIndex + 1] = (byte)(value >> 8);
                destinationArray[destinationIndex + 2] = (byte)(value >> 16);
                destinationArray[destinationIndex + 3] = (byte)(value >> 24);
            }
            else
            {
                destinationArray[destinationIndex] = (byte)(value >> 24);
                destinationArray[destinationIndex + 1] = (byte)(value >> 16);
                destinationArray[destinationIndex + 2] = (byte)(value >> 8);
                destinationArray[destinationIndex + 3] = (byte)(value);
            }
        }

        /// <summary>
        /// Returns the specified unsigned 16-bit integer value as an array of bytes 
        /// in big-endian format.
        /// </summary>
        public static byte[] GetBytes(ushort value)
        {
            return GetBytes(value, false);
        }

        /// <summary>
        /// Returns the specified unsigned 16-bit integer value as an array of bytes 
        /// in big/little-endian format, specified by littleEndian parameter.
        /// </summary>
        public static byte[] GetBytes(ushort value, bool littleEndian)
        {
            byte[] array = new byte[2];
            GetBytes(value, littleEndian, array, 0);
            return array;
        }

        /// <summary>
        /// Returns the specified unsigned 16-bit integer value as an array of bytes 
        /// in big/little-endian format, specified by littleEndian parameter.
        /// </summary>
        public static void GetBytes(ushort value, bool littleEndian, byte[] destinationArray, int destinationIndex)
        {
            if (destinationArray == null)
            {
                throw new ArgumentNullException("destinationArray");
            }

            if (destinationIndex < 0)
            {
                throw new ArgumentOutOfRangeException("destinationIndex", "startIndex can't be less than zero");
            }

            // Two bytes must fit from destinationIndex.
            if (destinationIndex + 2 > destinationArray.Length)
            {
                throw new ArgumentException("array was not long enough", "destinationArray");
            }

            if (BitConverter.IsLittleEndian == littleEndian)
            {
                destinationArray[destinationIndex] = (byte)(value);
                destinationArray[destinationIndex + 1] = (byte)(value >> 8);
            }
            else
            {
                destinationArray[destinationIndex] = (byte)(value >> 8);
                destinationArray[destinationIndex + 1] = (byte)(value);
            }
        }

        /// <summary>
        /// Returns the specified 32-bit integer value as an array of bytes 
        /// in big-endian format.
        /// </summary>
        public static byte[] GetBytes(int value)
        {
            return GetBytes(value, false);
        }

        /// <summary>
        /// Returns the specified 32-bit integer value as an array of bytes
        /// in big/little-endian format, specified by littleEndian parameter on 4 bytes.
        /// </summary>
        public static byte[] GetBytes(int value, bool littleEndian)
        {
            // Always four bytes. Use the sizeInBytes overload for shorter fields.
            return GetBytes(value, 4, littleEndian);
        }

        public static void GetBytes(ulong value, bool littleEndian, byte[] destinationArray, int destinationIndex)
        {
            if (destinationArray == null)
            {
                throw new ArgumentNullException("destinationArray");
            }

            // Eight bytes must fit from destinationIndex. This form also keeps the check from
            // overflowing for large indexes.
            if (destinationIndex > destinationArray.Length - 8 || destinationIndex < 0)
            {
                throw new ArgumentOutOfRangeException("destinationIndex");
            }

            if (BitConverter.IsLittleEndian == littleEndian)
            {
                destinationArray[destinationIndex] = (byte)(value);
                destinationArray[destinationIndex + 1] = (byte)(value >> 8);
                destinationArray[destinationIndex + 2] = (byte)(value >> 16);
                destinationArray[destinationIndex + 3] = (byte)(value >> 24);
                destinationArray[destinationIndex + 4] = (byte)(value >> 32);
                destinationArray[destinationIndex + 5] = (byte)(value >> 40);
                destinationArray[destinationIndex + 6] = (byte)(value >> 48);
                destinationArray[destinationIndex + 7] = (byte)(value >> 56);
            }
            else
            {
                destinationArray[destinationIndex] = (byte)(value >> 56);
                destinationArray[destinationIndex + 1] = (byte)(value >> 48);
                destinationArray[destinationIndex + 2] = (byte)(value >> 40);
                destinationArray[destinationIndex + 3] = (byte)(value >> 32);
                destinationArray[destinationIndex + 4] = (byte)(value >> 24);
                destinationArray[destinationIndex + 5] = (byte)(value >> 16);
                destinationArray[destinationIndex + 6] = (byte)(value >> 8);
                destinationArray[destinationIndex + 7] = (byte)(value);
            }
        }

        /// <summary>
        /// Returns the specified 64-bit int value as an array of bytes 
        /// in big/little-endian format, specified by littleEndian parameter.
        /// </summary>
        public static byte[] GetBytes(long value, bool littleEndian)
        {
            byte[] array = new byte[8];
            GetBytes(value, littleEndian, array, 0);
            return array;
        }

        /// <summary>
        /// Returns the specified 64-bit int value as an array of bytes 
        /// in big/little-endian format, specified by littleEndian parameter.
        /// </summary>
        public static void GetBytes(long value, bool littleEndian, byte[] destinationArray, int destinationIndex)
        {
            if (destinationArray == null)
            {
                throw new ArgumentNullException("destinationArray");
            }

            // Same range check as the ulong overload. For a long, the right shifts carry the sign,
            // but only the low byte of each shift is kept.
            if (destinationIndex > destinationArray.Length - 8 || destinationIndex < 0)
            {
                throw new ArgumentOutOfRangeException("destinationIndex");
            }

            if (BitConverter.IsLittleEndian == littleEndian)
            {
                destinationArray[destinationIndex] = (byte)(value);
                destinationArray[destinationIndex + 1] = (byte)(value >> 8);
                destinationArray[destinationIndex + 2] = (byte)(value >> 16);
                destinationArray[destinationIndex + 3] = (byte)(value >> 24);
                destinationArray[destinationIndex + 4] = (byte)(value >> 32);
                destinationArray[destinationIndex + 5] = (byte)(value >> 40);
                destinationArray[destinationIndex + 6] = (byte)(value >> 48);
                destinationArray[destinationIndex + 7] = (byte)(value >> 56);
            }
            else
            {
                destinationArray[destinationIndex] = (byte)(value >> 56);
                destinationArray[destinationIndex + 1] = (byte)(value >> 48);
                destinationArray[destinationIndex + 2] = (byte)(value >> 40);
                destinationArray[destinationIndex + 3] = (byte)(value >> 32);
                destinationArray[destinationIndex + 4] = (byte)(value >> 24);
                destinationArray[destinationIndex + 5] = (byte)(value >> 16);
                destinationArray[destinationIndex + 6] = (byte)(value >> 8);
                destinationArray[destinationIndex + 7] = (byte)(value);
            }
        }

        /// <summary>
        /// Returns the specified unsigned 64-bit integer value as an array of bytes 
        /// in big/little-endian format, specified by littleEndian parameter.
        /// </summary>
        public static byte[] GetBytes(ulong value, bool littleEndian)
        {
            byte[] array = new byte[8];
            GetBytes(value, littleEndian, array, 0);
            return array;
        }

        public static string ToIpAddressString(byte[] value, int startIndex)
        {
            // Fifteen characters is the longest possible result: four three-digit octets plus
            // three dots.
            char[] chars = new char[15]; //255.255.255.255
            int charIndex = chars.Length;

            byte lastOctet = value[startIndex];
            byte thirdOctet = value[startIndex + 1];
            byte secondOctet = value[startIndex + 2];
            byte firstOctet = value[startIndex + 3];

            // Do-while so that a zero octet still writes the single digit "0".
            do //write first octet insted of last
            {
                chars[--charIndex] = (char)('0' + firstOctet % 10);
                firstOctet /= 10;
            } while (firstOctet > 0);

            chars[--charIndex] = '.';

            do //write second octet insted of third
            {
                chars[--charIndex] = (char)('0' + secondOctet % 10);
                secondOctet /= 10;
            } while (secondOctet > 0);

            chars[--charIndex] = '.';

            do //write third octet insted of second
            {
                chars[--charIndex] = (char)('0' + thirdOctet % 10);
                thirdOctet /= 10;
            } while (thirdOctet > 0);

            chars[--charIndex] = '.';

            do //write last octet insted of first
            {
                chars[--charIndex] = (char)('0' + lastOctet % 10);
                lastOctet /= 10;
            } while (lastOctet > 0);

            return new string(chars, charIndex, 15 - charIndex);
        }

        /// <summary>
        /// Encodes all the characters in the specified string into a sequence of bytes using UTF8 encoding.
        /// </summary>
        public static byte[] GetBytes(string str)
        {
            // Sized to the UTF-8 byte count, so characters outside ASCII that need more than one
            // byte still fit in the array.
            byte[] array = new byte[System.Text.Encoding.UTF8.GetByteCount(str)];
            GetBytes(str, 0, str.Length, array, 0);
            return array;
        }

        /// <summary>
        /// Encodes a set of characters from the specified string into a sequence of bytes using UTF8 encoding.
        /// </summary>
        public static byte[] GetBytes(string str, int index, int length)
        {
            byte[] array = new byte[length];
            GetBytes(str, index, length, array, 0);
            return array;
        }

        /// <summary>
        /// Encodes a set of characters from the specified string into a sequence of bytes using UTF8 encoding.
        /// </summary>
        public static void GetBytes(string value, int charIndex, int charCount, byte[] destinationArray,
            int destinationIndex)
        {
            if (destinationArray == null)
            {
                throw new ArgumentNullException("destinationArray");
            }

            // Checks the room for charCount bytes only. The UTF-8 output can be longer than that.
            if (destinationIndex > destinationArray.Length - charCount || destinationIndex < 0)
            {
                throw new ArgumentOutOfRangeException("destinationIndex");
            }

            System.Text.Encoding.UTF8.GetBytes(value, charIndex, charCount, destinationArray, destinationIndex);
        }

        public static byte[] GetBytes(short value)
        {
            return GetBytes(value, false);
        }

        /// <summary>
        /// BitConverter gives host order. Reverse flips that array in place before it is returned.
        /// </summary>
        public static byte[] GetBytes(short value, bool littleEndian)
        {
            if (BitConverter.IsLittleEndian == littleEndian)
            {
                return BitConverter.GetBytes(value);
            }

            return Reverse(BitConverter.GetBytes(value));
        }

        /// <summary>
        /// Reverses the given array in place and returns the same instance, not a copy.
        /// </summary>
        public static byte[] Reverse(byte[] arr)
        {
            Array.Reverse(arr);
            return arr;
        }

        public static string ToAsciiString(byte[] arr)
        {
            return ToAsciiString(arr, 0, arr.Length);
        }

        /// <summary>
        /// Decodes up to the first zero byte, treating the data as a C-style terminated string, or
        /// the whole range when there is none. The bytes are decoded as UTF-8.
        /// </summary>
        public static string ToAsciiString(byte[] arr, int index, int length)
        {
            int i, j;

            for (i = index, j = index + length - 1; i <= j; i++)
            {
                if (arr[i] == 0)
                {
                    // The new length excludes the terminator, so {0x41, 0x00, 0x42} gives "A".
                    length = i - index;
                    break;
                }
            }

            return System.Text.Encoding.UTF8.GetString(arr, index, length);
        }

        /// <summary>
        /// Convert array of bytes to string contains its hex values, separated by space.
        /// </summary>
        public static string ToHexString(byte[] array)
        {
            return ToHexString(array, ' ', string.Empty);
        }

        /// <summary>
        /// Convert array of bytes to string contains its hex values, separated by specified
        /// char.
        /// </summary>
        public static string ToHexString(byte[] array, char separator)
        {
            return ToHexString(array, separator, "");
        }

        /// <summary>
        /// Convert array of bytes to string contains its hex values with specified prefix,
        /// separated by specified char.
        /// </summary>
        public static string ToHexString(byte[] array, char separator, string prefix)
        {
            // An empty array passes to = -1, which produces an empty string.
            return ToHexString(array, 0, array.Length - 1, separator, prefix);
        }

        /// <summary>
        /// Convert array of bytes to string contains its hex values with specified prefix
        /// in diapason from&gt;to, separated by specified char.
        /// </summary>
        public static string ToHexString(byte[] array, int from, int to, char separator, string prefix)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (prefix == null)
            {
                throw new ArgumentNullException("prefix");
            }

            if (from < 0)
            {
                throw new ArgumentOutOfRangeException("from");
            }

            if (to > array.Length - 1)
            {
                throw new ArgumentOutOfRangeException("to");
            }

            // The capacity allows two hex digits, one separator and the prefix per byte, minus the
            // separator after the last byte. Math.Max keeps it from going negative for an empty
            // range.
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder(Math.Max(0, ((to - from) + 1) * (3 + prefix.Length) - 1));

            // Append all except last symbol with specified prefix and separator.
            int i = from;
            for (; i < to; i++)
            {
                strBuilder.Append(prefix);
                strBuilder.AppendFormat("{0:X2}", array[i]);
                strBuilder.Append(separator);
            }

            // Append last symbol with prefix only.
            if (i <= to)
            {
                strBuilder.Append(prefix);
                strBuilder.AppendFormat("{0:X2}", array[i]);
            }

            return strBuilder.ToString();
        }

        /// <summary>
        /// Big-endian by default, like the other overloads without a flag.
        /// </summary>
        public static short ToInt16(byte[] arr, int index)
        {
            return ToInt16(arr, index, false);
        }

        /// <summary>
        /// Convert array of bytes to signed 16-bit integer value
        /// starting at index with specified endian.
        /// </summary>
        public static short ToInt16(byte[] arr, int index, bool littleEndian)
        {
            if (BitConverter.IsLittleEndian == littleEndian)
            {
                return BitConverter.ToInt16(arr, index);
            }

            // Copies into a scratch array so the caller's data is not reversed in place.
            byte[] rev = new byte[2];
            Array.Copy(arr, index, rev, 0, rev.Length);
            Array.Reverse(rev);

            return BitConverter.ToInt16(rev, 0);
        }

        public static int ToInt32(byte[] arr, int index)
        {
            return ToInt32(arr, index, false);
        }

        /// <summary>
        /// Convert array of bytes to signed 32-bit integer value
        /// starting at index with specified endian.
        /// </summary>
        public static int ToInt32(byte[] arr, int index, bool littleEndian)
        {
            if (BitConverter.IsLittleEndian == littleEndian)
            {
                return BitConverter.ToInt32(arr, index);
            }

            byte[] rev = new byte[4];
            Array.Copy(arr, index, rev, 0, rev.Length);
            Array.Reverse(rev);
            return BitConverter.ToInt32(rev, 0);
        }

        /// <summary>
        /// Uppercase two-digit hex with a trailing space after every byte, including the last.
        /// </summary>
        public static string ToString(byte[] arr, int index, int length)
        {
            if (arr == null)
            {
                throw new ArgumentNullException("arr");
            }

            if (index < 0)
            {
                throw new IndexOutOfRangeException("index");
            }

            if (index + length > arr.Length)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // The test against arr.Length repeats the earlier range check.
            for (int i = index; i < arr.Length && i < index + length; i++)
            {
                sb.Append(arr[i].ToString("X2"));
                sb.Append(" ");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Hex of every byte from index to the end. There is no null or range check here.
        /// </summary>
        public static string ToString(byte[] arr, int index)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = index; i < arr.Length; i++)
            {
                sb.Append(arr[i].ToString("X2"));
                sb.Append(" ");
            }

            return sb.ToString();
        }

        /// <summary>
        /// A null array returns null instead of throwing.
        /// </summary>
        public static string ToString(byte[] arr)
        {
            if (arr == null)
            {
                return null;
            }

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (byte b in arr)
            {
                sb.Append(b.ToString("X2"));
                sb.Append(" ");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Convert array of bytes to unsigned 16-bit integer value
        /// starting at index in big-endian format.
        /// </summary>
        public static ushort ToUInt16(byte[] arr, int index)
        {
            return ToUInt16(arr, index, false);
        }

        /// <summary>
        /// Convert array of bytes to unsigned 16-bit integer value
        /// with specified endian.
        /// </summary>
        public static ushort ToUInt16(byte[] arr, bool littleEndian)
        {
            return ToUInt16(arr, 0, littleEndian);
        }

        /// <summary>
        /// Convert array of bytes to unsigned 16-bit integer value
        /// starting at index with specified endian.
        /// </summary>
        public static ushort ToUInt16(byte[] data, int index, bool littleEndian)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index", "index can't be less than zero");
            }

            if (index + 2 > data.Length)
            {
                throw new ArgumentException("array was not long enough", "data");
            }

            // Built from shifts, so the result does not depend on BitConverter. With matching
            // order the byte at index + 1 is the high byte.
            if (BitConverter.IsLittleEndian == littleEndian)
            {
                return (ushort)((data[index + 1] << 8) | (data[index]));
            }
            else
            {
                return (ushort)((data[index] << 8) | (data[index + 1]));
            }
        }

        /// <summary>
        /// Convert array of bytes to unsigned 32-bit integer value
        /// starting at index in big-endian format.
        /// </summary>
        public static uint ToUInt32(byte[] arr, int index)
        {
            // Delegates to the sized overload with four bytes, big-endian.
            return ToUInt32(arr, index, 4, false);
        }

        /// <summary>
        /// Convert array of bytes to unsigned 32-bit integer value starting at index
        /// </summary>
        public static uint ToUInt32(byte[] arr, int index, bool littleEndian)
        {
            return ToUInt32(arr, index, 4, littleEndian);
        }

        /// <summary>
        /// Returns the specified unsigned 32-bit integer value as an array of bytes 
        /// in big/little-endian format, specified by littleEndian parameter.
        /// </summary>
        public static byte[] GetBytes(uint value, bool littleEndian)
        {
            byte[] array = new byte[4];
            GetBytes(value, littleEndian, array, 0);
            return array;
        }

        /// <summary>
        /// Copies the four bytes from BitConverter, in host order or reversed. The destination is
        /// not checked before writing.
        /// </summary>
        public static void GetBytes(float value, bool littleEndian, byte[] destinationArray, int destinationIndex)
        {
            byte[] bytes = BitConverter.GetBytes(value);

            if (BitConverter.IsLittleEndian == littleEndian)
            {
                destinationArray[destinationIndex] = bytes[0];
                destinationArray[destinationIndex + 1] = bytes[1];
                destinationArray[destinationIndex + 2] = bytes[2];
                destinationArray[destinationIndex + 3] = bytes[3];
            }
            else
            {
                destinationArray[destinationIndex] = bytes[3];
                destinationArray[destinationIndex + 1] = bytes[2];
                destinationArray[destinationIndex + 2] = bytes[1];
                destinationArray[destinationIndex + 3] = bytes[0];
            }
        }

        /// <summary>
        /// Returns the specified unsigned 32-bit integer value as an array of bytes
        /// in big/little-endian format, specified by littleEndian parameter on specified bytes number.
        /// </summary>
        public static void GetBytes(uint value, int sizeInBytes, bool littleEndian, byte[] destinationArray,
            int destinationIndex)
        {
            if (destinationArray == null)
            {
                throw new ArgumentNullException("destinationArray");
            }

            if (destinationIndex < 0)
            {
                throw new ArgumentOutOfRangeException("destinationIndex", "startIndex can't be less than zero");
            }

            // A size outside 1 to 4 still passes this check when it fits, and then reaches the
            // throw after the switch.
            if (destinationIndex + sizeInBytes > destinationArray.Length)
            {
                throw new ArgumentException("array was not long enough", "destinationArray");
            }

            if (BitConverter.IsLittleEndian == littleEndian)
            {
                switch (sizeInBytes)
                {
                    case 4:
                        destinationArray[destinationIndex] = (byte)(value);
                        destinationArray[destinationIndex + 1] = (byte)(value >> 8);
                        destinationArray[destinationIndex + 2] = (byte)(value >> 16);
                        destinationArray[destinationIndex + 3] = (byte)(value >> 24);
                        return;
                    case 3:
                        destinationArray[destinationIndex] = (byte)(value);
                        destinationArray[destinationIndex + 1] = (byte)(value >> 8);
                        destinationArray[destinationIndex + 2] = (byte)(value >> 16);
                        return;
                    case 2:
                        destinationArray[destinationIndex] = (byte)(value);
                        destinationArray[destinationIndex + 1] = (byte)(value >> 8);
                        return;
                    case 1:
                        destinationArray[destinationIndex] = (byte)(value);
                        return;
                }
            }
            else
            {
                switch (sizeInBytes)
                {
                    case 4:
                        destinationArray[destinationIndex] = (byte)(value >> 24);
                        destinationArray[destinationIndex + 1] = (byte)(value >> 16);
                        destinationArray[destinationIndex + 2] = (byte)(value >> 8);
                        destinationArray[destinationIndex + 3] = (byte)(value);
                        return;
                    case 3:
                        destinationArray[destinationIndex] = (byte)(value >> 16);
                        destinationArray[destinationIndex + 1] = (byte)(value >> 8);
                        destinationArray[destinationIndex + 2] = (byte)(value);
                        return;
                    case 2:
                        destinationArray[destinationIndex] = (byte)(value >> 8);
                        destinationArray[destinationIndex + 1] = (byte)(value);
                        return;
                    case 1:
                        destinationArray[destinationIndex] = (byte)(value);
                        return;
                }
            }

            // Reached only when no switch case matched, so nothing has been written to the
            // destination.
            throw new ArgumentOutOfRangeException("sizeInBytes", "sizeInBytes is out of range <1; 4>");
        }

        /// <summary>
        /// Returns the specified 32-bit integer value as an array of bytes
        /// in big/little-endian format, specified by littleEndian parameter on specifed bytes number.
        /// </summary>
        public static byte[] GetBytes(int value, int sizeInBytes, bool littleEndian)
        {
            byte[] array = new byte[sizeInBytes];
            GetBytes(value, sizeInBytes, littleEndian, array, 0);
            return array;
        }

        /// <summary>
        /// Returns the specified 32-bit integer value as an array of bytes
        /// in big/little-endian format, specified by littleEndian parameter on specified bytes number.
        /// </summary>
        public static void GetBytes(int value, int sizeInBytes, bool littleEndian, byte[] destinationArray,
            int destinationIndex)
        {
            if (destinationArray == null)
            {
                throw new ArgumentNullException("destinationArray");
            }

            if (destinationIndex < 0)
            {
                throw new ArgumentOutOfRangeException("destinationIndex", "startIndex can't be less than zero");
            }

            if (destinationIndex + sizeInBytes > destinationArray.Length)
            {
                throw new ArgumentException("array was not long enough", "destinationArray");
            }

            if (BitConverter.IsLittleEndian == littleEndian)
            {
                switch (sizeInBytes)
                {
                    case 4:
                        destinationArray[destinationIndex] = (byte)(value);
                        destinationArray[destinationIndex + 1] = (byte)(value >> 8);
                        destinationArray[destinationIndex + 2] = (byte)(value >> 16);
                        destinationArray[destinationIndex + 3] = (byte)(value >> 24);
                        return;
                    case 3:
                        destinationArray[destinationIndex] = (byte)(value);
                        destinationArray[destinationIndex + 1] = (byte)(value >> 8);
                        destinationArray[destinationIndex + 2] = (byte)(value >> 16);
                        return;
                    case 2:
                        destinationArray[destinationIndex] = (byte)(value);
                        destinationArray[destinationIndex + 1] = (byte)(value >> 8);
                        return;
                    case 1:
                        destinationArray[destinationIndex] = (byte)(value);
                        return;
                }
            }
            else
            {
                switch (sizeInBytes)
                {
                    case 4:
                        destinationArray[destinationIndex] = (byte)(value >> 24);
                        destinationArray[destinationIndex + 1] = (byte)(value >> 16);
                        destinationArray[destinationIndex + 2] = (byte)(value >> 8);
                        destinationArray[destinationIndex + 3] = (byte)(value);
                        return;
                    case 3:
                        destinationArray[destinationIndex] = (byte)(value >> 16);
                        destinationArray[destinationIndex + 1] = (byte)(value >> 8);
                        destinationArray[destinationIndex + 2] = (byte)(value);
                        return;
                    case 2:
                        destinationArray[destinationIndex] = (byte)(value >> 8);
                        destinationArray[destinationIndex + 1] = (byte)(value);
                        return;
                    case 1:
                        destinationArray[destinationIndex] = (byte)(value);
                        return;
                }
            }

            throw new ArgumentOutOfRangeException("sizeInBytes", "sizeInBytes is out of range <1; 4>");
        }

        /// <summary>
        /// Convert array of bytes to signed 32-bit integer with specified
        /// endian and size of integer in bytes starting at index.
        /// </summary>
        public static int ToInt32(byte[] data, int index, int size, bool littleEndian)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index", "index can't be less than zero");
            }

            if (size < 0)
            {
                throw new ArgumentOutOfRangeException("size", "size can't be less than zero");
            }

            if (size > 4)
            {
                throw new ArgumentOutOfRangeException("size", "size can't be greater than 4");
            }

            if (index + size > data.Length)
            {
                throw new ArgumentException("array was not long enough", "data");
            }

            int ret = 0;
            // When the requested order differs from the host, the first byte is the most
            // significant. Otherwise the last byte is.
            if (BitConverter.IsLittleEndian != littleEndian)
            {
                int maxptr = index + size;
                do
                {
                    ret <<= 8;
                    ret |= data[index];
                    index++;
                } while (index < maxptr);
            }
            else
            {
                int minptr = index;
                index += size - 1;
                do
                {
                    ret <<= 8;
                    ret |= data[index];
                    index--;
                } while (index >= minptr);
            }

            return ret;
        }

        /// <summary>
        /// Convert array of bytes to unsigned 32-bit integer with specified
        /// endian and size of integer in bytes starting at index.
        /// </summary>
        public static uint ToUInt32(byte[] data, int index, int size, bool littleEndian)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index", "index can't be less than zero");
            }

            if (size < 0)
            {
                throw new ArgumentOutOfRangeException("size", "size can't be less than zero");
            }

            if (size > 4)
            {
                throw new ArgumentOutOfRangeException("size", "size can't be greater than 4");
            }

            if (index + size > data.Length)
            {
                throw new ArgumentException("array was not long enough", "data");
            }

            // Returns early because both do-while loops read at least one byte.
            if (size == 0)
            {
                return 0;
            }

            uint ret = 0;
            if (BitConverter.IsLittleEndian != littleEndian)
            {
                int maxptr = index + size;

                do
                {
                    ret <<= 8;
                    ret |= data[index];
                    index++;
                } while (index < maxptr);
            }
            else
            {
                int minptr = index;
                index += size - 1;

                do
                {
                    ret <<= 8;
                    ret |= data[index];
                    index--;
                } while (index >= minptr);
            }

            return ret;
        }

        /// <summary>
        ///  Convert specified value as an unsigned 64-bit integer.
        /// </summary>
        /// <param name="value">
        ///  An array of bytes, containing the value to convert. 
        /// </param>
        /// <param name="startIndex">
        /// starting index in an array.
        /// </param>
        /// <param name="littleEndian">
        ///  Specify true if convert from little-endian value or false if from big-endian.
        /// </param>
        /// <returns>
        /// A 64-bit unsigned integer.
        /// </returns>
        public static ulong ToUInt64(byte[] value, int startIndex, bool littleEndian)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Eight bytes must fit from startIndex.
            if (startIndex > value.Length - 8 || startIndex < 0)
            {
                throw new ArgumentOutOfRangeException("startIndex");
            }

            if (BitConverter.IsLittleEndian == littleEndian)
            {
                // The int shifts can sign-extend when the top byte is 0x80 or more. Those extra
                // high bits are pushed out by the later shift of 32, so only the four bytes remain
                // in the upper half.
                var high = (ulong)((value[startIndex + 7] << 24) | (value[startIndex + 6] << 16) | (value[startIndex + 5] << 8) |
                             (value[startIndex + 4]));

                // The cast to uint keeps the lower half from sign-extending into the upper 32 bits
                // before the OR.
                return (uint)((value[startIndex + 3] << 24) | (value[startIndex + 2] << 16) | (value[startIndex + 1] << 8) |
                              (value[startIndex])) | (high << 32);
            }
            else
            {
                var low = (ulong)((value[startIndex] << 24) | (value[startIndex + 1] << 16) | (value[startIndex + 2] << 8) |
                            (value[startIndex + 3]));

                return (uint)((value[startIndex + 4] << 24) | (value[startIndex + 5] << 16) | (value[startIndex + 6] << 8) |
                               (value[startIndex + 7])) | (low << 32);
            }
        }

        /// <summary>
        ///  Convert specified value as an 64-bit integer.
        /// </summary>
        /// <param name="value">
        ///  An array of bytes, containing the value to convert. 
        /// </param>
        /// <param name="startIndex">
        /// starting index in an array.
        /// </param>
        /// <param name="littleEndian">
        ///  Specify true if convert from little-endian value or false if from big-endian.
        /// </param>
        /// <returns>
        /// A 64-bit signed integer.
        /// </returns>
        public static long ToInt64(byte[] value, int startIndex, bool littleEndian)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (startIndex > value.Length - 8 || startIndex < 0)
            {
                throw new ArgumentOutOfRangeException("startIndex");
            }

            if (BitConverter.IsLittleEndian == littleEndian)
            {
                // The sign extension from the int cast is shifted out by the shift of 32. The sign
                // of the result comes only from the top byte.
                var high = (long)((value[startIndex + 7] << 24) | (value[startIndex + 6] << 16) | (value[startIndex + 5] << 8) |
                             (value[startIndex + 4]));

                // The cast to uint zero-extends the lower half, so it cannot set the upper bits of
                // the long.
                return (uint)((value[startIndex + 3] << 24) | (value[startIndex + 2] << 16) | (value[startIndex + 1] << 8) |
                              (value[startIndex])) | (high << 32);
            }
            else
            {
                var low = (long)((value[startIndex] << 24) | (value[startIndex + 1] << 16) | (value[startIndex + 2] << 8) |
                            (value[startIndex + 3]));

                return (uint)((value[startIndex + 4] << 24) | (value[startIndex + 5] << 16) | (value[startIndex + 6] << 8) |
                               (value[startIndex + 7])) | (low << 32);
            }
        }
    }
}
