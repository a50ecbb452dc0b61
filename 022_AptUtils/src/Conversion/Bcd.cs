/*
 * Packs integers and decimals into binary-coded decimal, two decimal digits per byte with the more
 * significant digit in the high nibble, and unpacks such bytes back into numbers. Writers and
 * readers pair up by byte-order convention. The stop-nibble pair (GetBytesWithStopByte and
 * BcdToDecimalWithStopByte), GetBytes for Decimal, ToDecimalWithCheck and ToInt32WithCheck take
 * the littleEndian flag literally. The fixed-width integer overloads instead compare the flag with
 * BitConverter.IsLittleEndian, so their order is relative to the host. Every reader builds its
 * result by multiplying the running total by 10 per nibble or 100 per byte and adding the new
 * digits. Every writer peels digits off with remainder and division by 10. The class holds no
 * state.
 */
using System;

namespace Apt.Utils.Conversion
{
    public static class Bcd
    {
        /// <summary>
        ///   Converts the value of a little-endian or big-endian BCD byte array with stop bytes(0xFF) to a decimal.
        /// </summary>
        /// <param name="index">An index of element in <paramref name="bcd" />.</param>
        /// <param name="length">Bytes count to convert.</param>
        /// <returns>A decimal value.</returns>
        public static decimal BcdToDecimalWithStopByte(Byte[] bcd, Int32 index, Int32 length, Boolean littleEndian)
        {
            // Reads bytes from most to least significant: with littleEndian the last byte of the
            // range is read first, otherwise the first. Each byte adds its high nibble and then
            // its low nibble as decimal digits. The first nibble equal to 0xF ends the read, and
            // digits after it are ignored. No argument checks are made, so a null array or a range
            // past its end fails on the array access itself. An empty range gives 0.
            Decimal result = 0;

            for (var i = index; i < index + length; i++)
            {
                // Reverses the position when littleEndian: for index 2 and length 3, i = 2, 3, 4
                // reads bytes 4, 3, 2.
                var indexWithEndian = littleEndian ? index + length - 1 - (i - index) : i;

                var b = bcd[indexWithEndian];
                var trist = (Byte) (b >> 4);
                var sixt = (Byte) (b & 0x0F);

                if (trist == 0x0F)
                {
                    break;
                }

                result = (result*10) + trist;

                // Example, big-endian [0x12, 0x3F]: the total goes 1, then 12, then 123, and the
                // low nibble F stops the read, giving 123. Little-endian [0x3F, 0x12] gives the
                // same, because 0x12 is read first.
                if (sixt == 0x0F)
                {
                    break;
                }

                result = (result*10) + sixt;
            }

            return result;
        }

        /// <summary>
        /// Allocates a zeroed array of length bytes and fills it from position 0. Positions the
        /// encoding does not write stay 0x00, which the stop-nibble reader takes as leading zeros.
        /// </summary>
        public static Byte[] GetBytesWithStopByte(Decimal value, Boolean littleEndian, Int32 length)
        {
            var dest = new Byte[length];
            GetBytesWithStopByte(value, littleEndian, length, dest, 0);
            return dest;
        }

        /// <summary>
        /// Writes the integer digits of value into length bytes at destinationIndex, two per byte,
        /// ending with a 0xF nibble when there is room for one. With littleEndian the least
        /// significant digits go to destinationIndex and more significant ones to higher positions;
        /// otherwise the layout is mirrored from the end of the range. Bytes past the most
        /// significant digit are not written and keep whatever the destination held.
        /// </summary>
        public static void GetBytesWithStopByte(Decimal value, Boolean littleEndian, Int32 length,
            Byte[] destinationArray, Int32 destinationIndex)
        {
            if (destinationArray == null)
            {
                throw new ArgumentNullException("destinationArray");
            }

            // Requires destinationIndex + length to fit inside the array; a negative
            // destinationIndex is rejected as well.
            if (destinationIndex > destinationArray.Length - length || destinationIndex < 0)
            {
                throw new ArgumentOutOfRangeException("destinationIndex");
            }

            Byte t;
            Byte s;
            // Counts the integer digits of value by raising a power of ten until it exceeds value:
            // for 123 the power runs 1, 10, 100, 1000, giving 3. Zero and negative values give 0.
            var digits = 0;
            var tmpValue = Decimal.One;
            while (tmpValue <= value)
            {
                tmpValue *= 10;
                digits++;
            }

            if (littleEndian)
            {
                var index = destinationIndex;

                // Zero is written as a single byte 0xF0 at the first position; its high nibble 0xF
                // ends the read there.
                if (value == Decimal.Zero)
                {
                    destinationArray[index] = 0xF0;
                }
                else
                {
                    // A stop nibble is added only when the digits leave a nibble free. The least
                    // significant digit goes in the high nibble of the first byte with 0xF below
                    // it, because the reader meets this byte last. For example, 123 in two bytes
                    // becomes 0x3F here, then 0x12 from the loop, and reads back as 1, 2, 3, stop.
                    // When an even digit count fills every nibble, as 1234 in two bytes does, no
                    // stop nibble is written and the reader ends at the end of the range.
                    if (digits < length*2)
                    {
                        t = (Byte) (value%10);
                        value = value/10;

                        destinationArray[index] = (Byte) ((t << 4) | 0x0F);
                        index++;

                        // With length 1 the stop byte fills the whole range, so nothing more is
                        // written.
                        if (index == destinationIndex + length)
                        {
                            return;
                        }
                    }

                    // value is a decimal, so dividing by 10 keeps a fraction (123 becomes 12.3,
                    // then 1.23). The casts to Byte truncate that fraction, so each remainder
                    // still yields one digit, and the loop ends once the remaining value drops
                    // below one.
                    while (true)
                    {
                        t = (Byte) (value%10);
                        value /= 10;

                        // A single leftover digit goes in the low nibble with a zero high nibble.
                        // For example, 12 in two bytes gives 0x2F, then 0x01, which reads back as
                        // 0, 1, 2, stop.
                        if (value < Decimal.One)
                        {
                            destinationArray[index] = t;
                            break;
                        }

                        // Otherwise the next digit goes in the high nibble, so each byte holds two
                        // adjacent digits with the more significant one on top.
                        s = (Byte) (value%10);
                        value /= 10;
                        if ((t > 0) || (value > Decimal.Zero))
                        {
                            destinationArray[index] = (Byte) ((s << 4) | t);
                        }

                        if (value < Decimal.One)
                        {
                            break;
                        }

                        // Moves toward higher positions, where more significant digits go in this
                        // layout.
                        index++;
                    }
                }
            }
            else
            {
                // Mirrors the little-endian branch: writing starts at the last byte of the range
                // and moves toward destinationIndex, so 123 in two bytes becomes [0x12, 0x3F].
                var index = length - 1 + destinationIndex;
                if (value == Decimal.Zero)
                {
                    destinationArray[index] = 0xF0;
                }
                else
                {
                    if (digits < length*2)
                    {
                        t = (Byte) (value%10);
                        value = value/10;

                        destinationArray[index] = (Byte) ((t << 4) | 0x0F);
                        index--;

                        // Stops when the stop byte alone filled a one-byte range.
                        if (index < destinationIndex)
                        {
                            return;
                        }
                    }

                    while (true)
                    {
                        t = (Byte) (value%10);
                        value /= 10;

                        if (value < Decimal.One)
                        {
                            destinationArray[index] = t;
                            break;
                        }

                        s = (Byte) (value%10);
                        value /= 10;

                        if ((t > 0) || (value > Decimal.Zero))
                        {
                            destinationArray[index] = (Byte) ((s << 4) | t);
                        }

                        if (value < Decimal.One)
                        {
                            break;
                        }

                        // Moves toward lower positions, where more significant digits go in this
                        // layout.
                        index--;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same digit packing as GetBytesWithStopByte but writes no stop nibble: pairs are
        /// written from the least significant end until the value is used up. For example, 123 in
        /// two bytes gives [0x23, 0x01] with littleEndian and [0x01, 0x23] without, and zero writes
        /// one 0x00 byte. The littleEndian flag is taken literally, and positions past the most
        /// significant digit are left unwritten.
        /// </summary>
        public static void GetBytes(Decimal value, Boolean littleEndian, Int32 length, Byte[] destinationArray,
            Int32 destinationIndex)
        {
            if (destinationArray == null)
            {
                throw new ArgumentNullException("destinationArray");
            }

            if (destinationIndex > destinationArray.Length - length || destinationIndex < 0)
            {
                throw new ArgumentOutOfRangeException("destinationIndex");
            }

            Byte t;
            Byte s;
            var digits = 0;
            var tmpValue = Decimal.One;
            while (tmpValue <= value)
            {
                tmpValue *= 10;
                digits++;
            }

            if (littleEndian)
            {
                var index = destinationIndex;

                while (true)
                {
                    t = (Byte) (value%10);
                    value /= 10;

                    // An odd leftover digit takes a byte of its own with a zero high nibble.
                    if (value < Decimal.One)
                    {
                        destinationArray[index] = t;
                        break;
                    }

                    s = (Byte) (value%10);
                    value /= 10;

                    destinationArray[index] = (Byte) ((s << 4) | t);

                    if (value < Decimal.One)
                    {
                        break;
                    }

                    index++;
                }
            }
            else
            {
                var index = length - 1 + destinationIndex;
                while (true)
                {
                    t = (Byte) (value%10);
                    value /= 10;

                    if (value < Decimal.One)
                    {
                        destinationArray[index] = t;
                        break;
                    }

                    s = (Byte) (value%10);
                    value /= 10;
                    destinationArray[index] = (Byte) ((s << 4) | t);

                    if (value < Decimal.One)
                    {
                        break;
                    }

                    index--;
                }
            }
        }

        /// <summary>
        /// Packs the last two decimal digits of value into one byte: 47 gives 0x47, and 147 also
        /// gives 0x47 because higher digits are dropped.
        /// </summary>
        public static Byte GetByte(Int32 value)
        {
            var v1 = value%10;
            var v2 = ((value%100) - v1)/10;
            return (Byte) ((v2 << 4) | v1);
        }

        /// <summary>
        /// Writes the value into a new four-byte array through the Int32 overload, so only its
        /// lowest eight decimal digits are kept.
        /// </summary>
        public static Byte[] GetBytes(Int32 bcd, Boolean littleEndian)
        {
            var dest = new Byte[4];

            GetBytes(bcd, littleEndian, dest, 0, 4);

            return dest;
        }

        /// <summary>
        /// Writes exactly byteCount bytes, each holding two digits with the more significant one on
        /// top, taking digits from the least significant end. Digits beyond 2 × byteCount are
        /// dropped, and bytes past the value's top digits become 0x00. When littleEndian equals
        /// BitConverter.IsLittleEndian, the least significant pair goes to destinationIndex;
        /// otherwise it goes to the last byte. For example, on a little-endian host, 1234 with
        /// byteCount 3 and littleEndian true gives [0x34, 0x12, 0x00].
        /// </summary>
        public static void GetBytes(UInt16 value, Boolean littleEndian, Byte[] destinationArray,
            Int32 destinationIndex, Int32 byteCount)
        {
            byte t;
            byte s;

            if (destinationArray == null)
            {
                throw new ArgumentNullException("destinationArray");
            }

            if (destinationIndex < 0)
            {
                throw new ArgumentOutOfRangeException("destinationIndex", "destinationIndex can't be less than zero");
            }

            if (byteCount < 0)
            {
                throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be less than zero");
            }

            // Three bytes hold six digits, enough for the five digits of UInt16.MaxValue.
            if (byteCount > 3)
            {
                throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be greater than 3");
            }

            // The range from destinationIndex to destinationIndex + byteCount must lie inside the
            // array.
            if (destinationIndex + byteCount > destinationArray.Length)
            {
                throw new ArgumentException("array was not long enough", "destinationArray");
            }

            if (BitConverter.IsLittleEndian == littleEndian)
            {
                // Fills forward, putting the least significant digit pair at destinationIndex.
                for (var i = destinationIndex; i < destinationIndex + byteCount; i++)
                {
                    t = (byte) (value%10);
                    value /= 10;

                    s = (byte) (value%10);
                    value /= 10;

                    destinationArray[i] = (byte) ((s << 4) | t);
                }
            }
            else
            {
                // Fills from the last byte backward, putting the least significant digit pair at
                // the end of the range.
                for (var i = destinationIndex + (byteCount - 1); i >= destinationIndex; i--)
                {
                    t = (byte) (value%10);
                    value /= 10;

                    s = (byte) (value%10);
                    value /= 10;

                    destinationArray[i] = (byte) ((s << 4) | t);
                }
            }
        }

        /// <summary>
        /// Allocates exactly byteCount bytes and fills all of them from position 0.
        /// </summary>
        public static Byte[] GetBytes(UInt16 value, Boolean littleEndian, Int32 byteCount)
        {
            var result = new Byte[byteCount];
            GetBytes(value, littleEndian, result, 0, byteCount);
            return result;
        }

        /// <summary>
        /// Uses the same checks and packing as the UInt16 overload, applied to an Int16.
        /// </summary>
        public static void GetBytes(Int16 value, Boolean littleEndian, Byte[] destinationArray,
            Int32 destinationIndex, Int32 byteCount)
        {
            byte t;
            byte s;

            if (destinationArray == null)
            {
                throw new ArgumentNullException("destinationArray");
            }

            if (destinationIndex < 0)
            {
                throw new ArgumentOutOfRangeException("destinationIndex", "destinationIndex can't be less than zero");
            }

            if (byteCount < 0)
            {
                throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be less than zero");
            }

            if (byteCount > 3)
            {
                throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be greater than 3");
            }

            if (destinationIndex + byteCount > destinationArray.Length)
            {
                throw new ArgumentException("array was not long enough", "destinationArray");
            }

            if (BitConverter.IsLittleEndian == littleEndian)
            {
                for (var i = destinationIndex; i < destinationIndex + byteCount; i++)
                {
                    t = (byte) (value%10);
                    value /= 10;

                    s = (byte) (value%10);
                    value /= 10;

                    destinationArray[i] = (byte) ((s << 4) | t);
                }
            }
            else
            {
                for (var i = destinationIndex + (byteCount - 1); i >= destinationIndex; i--)
                {
                    t = (byte) (value%10);
                    value /= 10;

                    s = (byte) (value%10);
                    value /= 10;

                    destinationArray[i] = (byte) ((s << 4) | t);
                }
            }
        }

        public static Byte[] GetBytes(Int16 value, Boolean littleEndian, Int32 byteCount)
        {
            var result = new Byte[byteCount];
            GetBytes(value, littleEndian, result, 0, byteCount);
            return result;
        }

        /// <summary>
        /// Uses the same packing as the UInt16 overload; five bytes hold ten digits, the length of
        /// UInt32.MaxValue.
        /// </summary>
        public static void GetBytes(UInt32 value, Boolean littleEndian, Byte[] destinationArray,
            Int32 destinationIndex, Int32 byteCount)
        {
            byte t;
            byte s;

            if (destinationArray == null)
            {
                throw new ArgumentNullException("destinationArray");
            }

            if (destinationIndex < 0)
            {
                throw new ArgumentOutOfRangeException("destinationIndex", "destinationIndex can't be less than zero");
            }

            if (byteCount < 0)
            {
                throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be less than zero");
            }

            if (byteCount > 5)
            {
                throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be greater than 5");
            }

            if (destinationIndex + byteCount > destinationArray.Length)
            {
                throw new ArgumentException("array was not long enough", "destinationArray");
            }

            if (BitConverter.IsLittleEndian == littleEndian)
            {
                for (var i = destinationIndex; i < destinationIndex + byteCount; i++)
                {
                    t = (byte) (value%10);
                    value /= 10;

                    s = (byte) (value%10);
                    value /= 10;

                    destinationArray[i] = (byte) ((s << 4) | t);
                }
            }
            else
            {
                for (var i = destinationIndex + (byteCount - 1); i >= destinationIndex; i--)
                {
                    t = (byte) (value%10);
                    value /= 10;

                    s = (byte) (value%10);
                    value /= 10;

                    destinationArray[i] = (byte) ((s << 4) | t);
                }
            }
        }

        /// <summary>
        /// Allocates byteCount bytes; the UInt32 overload rejects counts above 5.
        /// </summary>
        public static Byte[] GetBytes(UInt32 value, Boolean littleEndian, Int32 byteCount)
        {
            var result = new Byte[byteCount];
            GetBytes(value, littleEndian, result, 0, byteCount);
            return result;
        }

        /// <summary>
        /// Fixed four-byte form, which keeps only the lowest eight decimal digits.
        /// </summary>
        public static Byte[] GetBytes(UInt32 value, Boolean littleEndian)
        {
            var result = new Byte[4];

            GetBytes(value, littleEndian, result, 0, 4);

            return result;
        }

        /// <summary>
        /// Uses the same checks and packing as the UInt16 overload for an Int32, with at most five
        /// bytes.
        /// </summary>
        public static void GetBytes(Int32 value, Boolean littleEndian, Byte[] destinationArray,
            Int32 destinationIndex, Int32 byteCount)
        {
            byte t;
            byte s;

            if (destinationArray == null)
            {
                throw new ArgumentNullException("destinationArray");
            }

            if (destinationIndex < 0)
            {
                throw new ArgumentOutOfRangeException("destinationIndex", "destinationIndex can't be less than zero");
            }

            if (byteCount < 0)
            {
                throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be less than zero");
            }

            if (byteCount > 5)
            {
                throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be greater than 5");
            }

            if (destinationIndex + byteCount > destinationArray.Length)
            {
                throw new ArgumentException("array was not long enough", "destinationArray");
            }

            if (BitConverter.IsLittleEndian == littleEndian)
            {
                for (var i = destinationIndex; i < destinationIndex + byteCount; i++)
                {
                    t = (byte) (value%10);
                    value /= 10;

                    s = (byte) (value%10);
                    value /= 10;

                    destinationArray[i] = (byte) ((s << 4) | t);
                }
            }
            else
            {
                for (var i = destinationIndex + (byteCount - 1); i >= destinationIndex; i--)
                {
                    t = (byte) (value%10);
                    value /= 10;

                    s = (byte) (value%10);
                    value /= 10;
                    destinationArray[i] = (byte) ((s << 4) | t);
                }
            }
        }

        public static Byte[] GetBytes(Int32 value, Boolean littleEndian, Int32 byteCount)
        {
            var result = new Byte[byteCount];
            GetBytes(value, littleEndian, result, 0, byteCount);
            return result;
        }

        /// <summary>
        /// Fixed two-byte form, which keeps the lowest four decimal digits.
        /// </summary>
        public static Byte[] GetBytes(Int16 value, Boolean littleEndian)
        {
            var result = new Byte[2];
            GetBytes(value, littleEndian, result, 0, 2);
            return result;
        }

        /// <summary>
        /// Uses the same packing as the UInt16 overload; ten bytes hold twenty digits, the length
        /// of UInt64.MaxValue.
        /// </summary>
        public static void GetBytes(UInt64 value, Boolean littleEndian, Byte[] destinationArray,
            Int32 destinationIndex, Int32 byteCount)
        {
            byte t;
            byte s;

            if (destinationArray == null)
            {
                throw new ArgumentNullException("destinationArray");
            }

            if (destinationIndex < 0)
            {
                throw new ArgumentOutOfRangeException("destinationIndex", "destinationIndex can't be less than zero");
            }

            if (byteCount < 0)
            {
                throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be less than zero");
            }

            if (byteCount > 10)
            {
                throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be greater than 10");
            }

            if (destinationIndex + byteCount > destinationArray.Length)
            {
                throw new ArgumentException("array was not long enough", "destinationArray");
            }

            if (BitConverter.IsLittleEndian == littleEndian)
            {
                for (var i = destinationIndex; i < destinationIndex + byteCount; i++)
                {
                    // The 10UL literals keep the remainder and division in UInt64.
                    t = (byte) (value%10UL);
                    value /= 10UL;

                    s = (byte) (value%10UL);
                    value /= 10UL;

                    destinationArray[i] = (byte) ((s << 4) | t);
                }
            }
            else
            {
                for (var i = destinationIndex + (byteCount - 1); i >= destinationIndex; i--)
                {
                    t = (byte) (value%10UL);
                    value /= 10UL;

                    s = (byte) (value%10UL);
                    value /= 10UL;

                    destinationArray[i] = (byte) ((s << 4) | t);
                }
            }
        }

        /// <summary>
        /// Extension form on UInt64 that allocates byteCount bytes and fills all of them.
        /// </summary>
        public static Byte[] GetBytes(this UInt64 value, Boolean littleEndian, Int32 byteCount)
        {
            var result = new Byte[byteCount];
            GetBytes(value, littleEndian, result, 0, byteCount);
            return result;
        }

        /// <summary>
        ///   Converts the value of a little-endian or big-endian BCD byte array to a decimal.
        /// </summary>
        /// <param name="index">An index of element in <paramref name="bcd" />.</param>
        /// <param name="length">Bytes count to convert.</param>
        /// <returns>A decimal value.</returns>
        public static Decimal ToDecimalWithCheck(Byte[] bcd, Int32 index, Int32 length, Boolean littleEndian)
        {
            // Validates the range first, then reads bytes from most to least significant, with the
            // flag taken literally: the last byte of the range is read first when littleEndian,
            // the first byte otherwise. Each byte adds two digits by multiplying the total by 100.
            // An empty range gives 0.
            if (bcd == null)
            {
                throw new ArgumentNullException("bcd");
            }

            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index", "index can't be less than zero");
            }

            if (length < 0)
            {
                throw new ArgumentOutOfRangeException("length", "byteCount can't be less than zero");
            }

            if (index + length > bcd.Length)
            {
                throw new ArgumentException("array was not long enough", "bcd");
            }

            Decimal result = 0;

            for (var i = index; i < index + length; i++)
            {
                var indexWithEndian = littleEndian ? index + length - 1 - (i - index) : i;

                var b = bcd[indexWithEndian];
                var trist = b >> 4;
                var sixt = b & 0x0F;

                // Any nibble from 0xA to 0xF is rejected, so a 0xF nibble here raises
                // FormatException rather than ending the read.
                if ((trist > 9) || (sixt > 9))
                {
                    throw new FormatException("BCD unknown format");
                }

                // Example, big-endian [0x12, 0x34]: 0 × 100 + 12 = 12, then 12 × 100 + 34 = 1234.
                result = (result*100) + trist*10 + sixt;
            }

            return result;
        }

        /// <summary>
        /// Reads the whole array with littleEndian false; under the host-relative rule of the full
        /// overload, on a little-endian host this reads the first byte as most significant.
        /// </summary>
        public static Int32 ToInt32(Byte[] bcd)
        {
            return ToInt32(bcd, 0, bcd.Length, false);
        }

        /// <summary>
        /// Decodes one byte as high nibble × 10 + low nibble, so 0x47 gives 47. Nibbles are not
        /// checked, so 0xFF gives 165.
        /// </summary>
        public static Int32 ToInt32(Byte bcd)
        {
            var v1 = bcd >> 4;
            var v2 = bcd & 0x0F;
            return v1*10 + v2;
        }

        /// <summary>
        /// Extension form that returns the one-byte decode as a Byte; 0x99 gives 99.
        /// </summary>
        public static Byte ToInt8(this Byte bcd)
        {
            return (Byte) ToInt32(bcd);
        }

        /// <summary>
        /// Reads byteCount bytes from position 0.
        /// </summary>
        public static Int32 ToInt32(Byte[] bcd, Int32 byteCount, Boolean littleEndian)
        {
            return ToInt32(bcd, 0, byteCount, littleEndian);
        }

        public static Int32 ToInt32(Byte[] bcd, Boolean littleEndian)
        {
            return ToInt32(bcd, 0, bcd.Length, littleEndian);
        }

        /// <summary>
        /// Uses host-relative order like the integer writers. When littleEndian equals
        /// BitConverter.IsLittleEndian, the least significant pair is taken to be at startIndex and
        /// bytes are read from the end of the range backward; otherwise they are read forward from
        /// startIndex. Each byte adds two digits, and nibbles are not validated. Bytes written by
        /// the Int32 GetBytes overload with the same flag on the same host read back to the same
        /// non-negative value, within the digits that were kept.
        /// </summary>
        public static Int32 ToInt32(Byte[] bcd, Int32 startIndex, Int32 byteCount, Boolean littleEndian)
        {
            if (bcd == null)
            {
                throw new ArgumentNullException("bcd");
            }

            if (startIndex < 0)
            {
                throw new ArgumentOutOfRangeException("startIndex", "startIndex can't be less than zero");
            }

            if (byteCount < 0)
            {
                throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be less than zero");
            }

            if (byteCount > 5)
            {
                throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be greater than 5");
            }

            if (startIndex + byteCount > bcd.Length)
            {
                throw new ArgumentException("array was not long enough", "bcd");
            }

            Int32 result = 0;

            if (BitConverter.IsLittleEndian == littleEndian)
            {
                for (var i = startIndex + (byteCount - 1); i >= startIndex; i--)
                {
                    var b = bcd[i];
                    var trist = b >> 4;
                    var sixt = b & 0x0F;

                    result = result*100 + trist*10 + sixt;
                }
            }
            else
            {
                for (var i = startIndex; i < startIndex + byteCount; i++)
                {
                    var b = bcd[i];
                    var trist = b >> 4;
                    var sixt = b & 0x0F;

                    result = result*100 + trist*10 + sixt;
                }
            }

            return result;
        }

        /// <summary>
        /// Works like ToDecimalWithCheck with an Int32 total: the littleEndian flag is taken
        /// literally and every nibble must be 0–9. Arguments are not checked first, so a null array
        /// or a range past its end fails on the array access.
        /// </summary>
        public static Int32 ToInt32WithCheck(Byte[] bcd, Int32 index, Int32 length, Boolean littleEndian)
        {
            Int32 result = 0;

            for (var i = index; i < index + length; i++)
            {
                var indexWithEndian = littleEndian ? index + length - 1 - (i - index) : i;

                var b = bcd[indexWithEndian];
                var trist = b >> 4;
                var sixt = b & 0x0F;

                if ((trist > 9) || (sixt > 9))
                {
                    throw new FormatException("BCD unknown format");
                }

                result = result*100 + trist*10 + sixt;
            }

            return result;
        }

        /// <summary>
        /// Reads count bytes from position 0 through ToUInt64 and casts the result to Int64.
        /// </summary>
        public static Int64 ToInt64(Byte[] bcd, Int32 count, Boolean littleEndian)
        {
            return (Int64) ToUInt64(bcd, 0, count, littleEndian);
        }

        /// <summary>
        /// Uses the same host-relative order and accumulation as the Int32 reader; three bytes
        /// cover the five digits of a UInt16.
        /// </summary>
        public static UInt16 ToUInt16(Byte[] bcd, Int32 startIndex, Int32 byteCount, Boolean littleEndian)
        {
            if (bcd == null)
            {
                throw new ArgumentNullException("bcd");
            }

            if (startIndex < 0)
            {
                throw new ArgumentOutOfRangeException("startIndex", "startIndex can't be less than zero");
            }

            if (byteCount < 0)
            {
                throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be less than zero");
            }

            if (byteCount > 3)
            {
                throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be greater than 3");
            }

            if (startIndex + byteCount > bcd.Length)
            {
                throw new ArgumentException("array was not long enough", "bcd");
            }

            UInt16 result = 0;

            if (BitConverter.IsLittleEndian == littleEndian)
            {
                for (var i = startIndex + (byteCount - 1); i >= startIndex; i--)
                {
                    var b = bcd[i];
                    UInt16 trist = (UInt16) (b >> 4);
                    UInt16 sixt = (UInt16) (b & 0x0F);

                    // The sum is computed in Int32 and cut to 16 bits after each byte. Example,
                    // with littleEndian equal to the host, [0x35, 0x55, 0x06] is read from the
                    // end: 6, then 655, then 65535.
                    result = (UInt16) (result*100 + trist*10 + sixt);
                }
            }
            else
            {
                for (var i = startIndex; i < startIndex + byteCount; i++)
                {
                    var b = bcd[i];
                    UInt16 trist = (UInt16) (b >> 4);
                    UInt16 sixt = (UInt16) (b & 0x0F);

                    result = (UInt16) (result*100 + trist*10 + sixt);
                }
            }

            return result;
        }

        /// <summary>
        /// Decodes through ToUInt16 and converts the 16-bit result to Int16.
        /// </summary>
        public static Int16 ToInt16(Byte[] bcd, Int32 startIndex, Int32 byteCount, Boolean littleEndian)
        {
            return (Int16) ToUInt16(bcd, startIndex, byteCount, littleEndian);
        }

        /// <summary>
        ///   Converts the BCD encoded UInt32 value to its decimal value.
        ///   Example: 0x12345678 -> 12345678
        /// </summary>
        /// <param name="bcd"> BCD encoded UInt32 value. </param>
        /// <returns>Decimal value of the BCD encoded UInt32.</returns>
        public static UInt32 ToUInt32(UInt32 bcd)
        {
            // Each nibble is masked, shifted down and multiplied by its power of ten, from the top
            // nibble at 10^7 down to the bottom one; for 0x00000099 this gives 9 × 10 + 9 = 99.
            // Nibbles are not checked.
            return (0) +
                   (((bcd & 0xF0000000) >> 28)*10000000) +
                   (((bcd & 0x0F000000) >> 24)*1000000) +
                   (((bcd & 0x00F00000) >> 20)*100000) +
                   (((bcd & 0x000F0000) >> 16)*10000) +
                   (((bcd & 0x0000F000) >> 12)*1000) +
                   (((bcd & 0x00000F00) >> 8)*100) +
                   (((bcd & 0x000000F0) >> 4)*10) +
                   ((bcd & 0x0000000F));
        }

        /// <summary>
        /// Reads byteCount bytes from position 0.
        /// </summary>
        public static UInt32 ToUInt32(Byte[] bcd, Int32 byteCount, Boolean littleEndian)
        {
            return ToUInt32(bcd, 0, byteCount, littleEndian);
        }

        /// <summary>
        /// Reads the whole array.
        /// </summary>
        public static UInt32 ToUInt32(Byte[] bcd, Boolean littleEndian)
        {
            return ToUInt32(bcd, 0, bcd.Length, littleEndian);
        }

        /// <summary>
        /// Uses the same host-relative order and accumulation as the Int32 reader, into a UInt32;
        /// five bytes cover the ten digits of UInt32.MaxValue.
        /// </summary>
        public static UInt32 ToUInt32(Byte[] bcd, Int32 startIndex, Int32 byteCount, Boolean littleEndian)
        {
            if (bcd == null)
            {
                throw new ArgumentNullException("bcd");
            }

            if (startIndex < 0)
            {
                throw new ArgumentOutOfRangeException("startIndex", "startIndex can't be less than zero");
            }

            if (byteCount < 0)
            {
                throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be less than zero");
            }

            if (byteCount > 5)
            {
                throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be greater than 5");
            }

            if (startIndex + byteCount > bcd.Length)
            {
                throw new ArgumentException("array was not long enough", "bcd");
            }

            UInt32 result = 0;

            if (BitConverter.IsLittleEndian == littleEndian)
            {
                for (var i = startIndex + (byteCount - 1); i >= startIndex; i--)
                {
                    var b = bcd[i];
                    UInt32 trist = (UInt32) (b >> 4);
                    UInt32 sixt = (UInt32) (b & 0x0F);

                    result = result*100 + trist*10 + sixt;
                }
            }
            else
            {
                for (var i = startIndex; i < startIndex + byteCount; i++)
                {
                    var b = bcd[i];
                    UInt32 trist = (UInt32) (b >> 4);
                    UInt32 sixt = (UInt32) (b & 0x0F);

                    result = result*100 + trist*10 + sixt;
                }
            }

            return result;
        }

        /// <summary>
        /// Reads byteCount bytes from position 0.
        /// </summary>
        public static UInt64 ToUInt64(Byte[] bcd, Int32 byteCount, Boolean littleEndian)
        {
            return ToUInt64(bcd, 0, byteCount, littleEndian);
        }

        /// <summary>
        /// Reads the whole array.
        /// </summary>
        public static UInt64 ToUInt64(Byte[] bcd, Boolean littleEndian)
        {
            return ToUInt64(bcd, 0, bcd.Length, littleEndian);
        }

        /// <summary>
        /// Decodes through ToUInt64 and casts the result to Int64.
        /// </summary>
        public static Int64 ToInt64(Byte[] bcd, Int32 startIndex, Int32 byteCount,
            Boolean littleEndian)
        {
            return (Int64) ToUInt64(bcd, startIndex, byteCount, littleEndian);
        }

        /// <summary>
        /// Uses the same host-relative order as the other integer readers; ten bytes cover the
        /// twenty digits of UInt64.MaxValue.
        /// </summary>
        public static UInt64 ToUInt64(Byte[] bcd, Int32 startIndex, Int32 byteCount, Boolean littleEndian)
        {
            if (bcd == null)
            {
                throw new ArgumentNullException("bcd");
            }

            if (startIndex < 0)
            {
                throw new ArgumentOutOfRangeException("startIndex", "startIndex can't be less than zero");
            }

            if (byteCount < 0)
            {
                throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be less than zero");
            }

            if (byteCount > 10)
            {
                throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be greater than 10");
            }

            if (startIndex + byteCount > bcd.Length)
            {
                throw new ArgumentException("array was not long enough", "bcd");
            }

            UInt64 result = 0;

            if (BitConverter.IsLittleEndian == littleEndian)
            {
                for (var i = startIndex + (byteCount - 1); i >= startIndex; i--)
                {
                    var b = bcd[i];
                    UInt64 trist = (UInt64) (b >> 4);
                    UInt64 sixt = (UInt64) (b & 0x0F);

                    result = result*100 + trist*10 + sixt;
                }
            }
            else
            {
                for (var i = startIndex; i < startIndex + byteCount; i++)
                {
                    var b = bcd[i];
                    UInt64 trist = (UInt64) (b >> 4);
                    UInt64 sixt = (UInt64) (b & 0x0F);

                    result = result*100 + trist*10 + sixt;
                }
            }

            return result;
        }

        /// <summary>
        /// Extension form of ToUInt64 that also rejects any nibble above 9 with FormatException.
        /// Unlike ToDecimalWithCheck, byte order here is relative to the host.
        /// </summary>
        public static UInt64 BcdToUInt64IntWithCheck(this Byte[] bcd, Int32 startIndex, Int32 byteCount,
            Boolean littleEndian)
        {
            if (bcd == null)
            {
                throw new ArgumentNullException("bcd");
            }

            if (startIndex < 0)
            {
                throw new ArgumentOutOfRangeException("startIndex", "startIndex can't be less than zero");
            }

            if (byteCount < 0)
            {
                throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be less than zero");
            }

            if (byteCount > 10)
            {
                throw new ArgumentOutOfRangeException("byteCount", "byteCount can't be greater than 10");
            }

            if (startIndex + byteCount > bcd.Length)
            {
                throw new ArgumentException("array was not long enough", "bcd");
            }

            UInt64 result = 0;

            if (BitConverter.IsLittleEndian == littleEndian)
            {
                for (var i = startIndex + (byteCount - 1); i >= startIndex; i--)
                {
                    var b = bcd[i];
                    var trist = (UInt64) (b >> 4);
                    var sixt = (UInt64) (b & 0x0F);

                    // The check runs before the byte is added, so bad input throws instead of
                    // returning a partial total.
                    if ((trist > 9) || (sixt > 9))
                    {
                        throw new FormatException("BCD unknown format");
                    }

                    result = result*100 + trist*10 + sixt;
                }
            }
            else
            {
                for (var i = startIndex; i < startIndex + byteCount; i++)
                {
                    var b = bcd[i];
                    var trist = (UInt64) (b >> 4);
                    var sixt = (UInt64) (b & 0x0F);

                    if ((trist > 9) || (sixt > 9))
                    {
                        throw new FormatException("BCD unknown format");
                    }

                    result = result*100 + trist*10 + sixt;
                }
            }

            return result;
        }
    }
}
