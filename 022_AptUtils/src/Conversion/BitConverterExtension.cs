using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace Apt.Utils.Conversion
{
    /// <summary>
    /// Static byte-order and text helpers. Where a littleEndian flag is taken, it is compared with
    /// BitConverter.IsLittleEndian. When they match, bytes are laid out low byte first; otherwise
    /// high byte first.
    /// </summary>
    public static class BitConverterExtension
    {
        /// <summary>
        /// Tworzy obiekt różnych typów na podstawie ciągu znaków wraz z obsługą wszystkich wartości domyślnych nullable
        /// </summary>
        /// <typeparam name="T">typ TID z Apteki</typeparam>
        /// <param name="input">wartość tekstowa</param>
        /// <returns>obiekt ustalonego typu wypełniony wartością z parametru metody</returns>
        public static object StringToDataType<T>(this string input)
        {
            // Returns a boxed value of T, or null when input is null, empty or does not parse,
            // even for a non-nullable T, so callers must not unbox the result blindly. Types not
            // listed here also give null. The nullable and plain forms of each type share one
            // branch.
            if ((typeof(T) == typeof(decimal?)) || (typeof(T) == typeof(decimal)))
            {
                decimal result;

                if (!String.IsNullOrEmpty(input) && decimal.TryParse(input, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
                {
                    // decimal.ToString keeps the parsed scale, so input already in invariant form
                    // such as "12.50" matches at once and is returned as parsed. Otherwise the
                    // value is divided by 10 until its text equals the input. After 21 divisions
                    // with no match this throws instead of returning null, as for "+5" or "1e2".
                    int ind = 0;
                    while (input != result.ToString(CultureInfo.InvariantCulture))
                    {
                        result /= 10;
                        ind++;
                        if (ind > 20)
                            throw new Exception("error in parsing decimal from string");
                    }
                    return result;
                }

                return null;
            }
            else if ((typeof(T) == typeof(int?)) || (typeof(T) == typeof(int)))
            {
                int result;
                if (!String.IsNullOrEmpty(input) && int.TryParse(input, out result))
                {
                    return result;
                }
                return null;

            }
            else if (typeof(T) == typeof(DateTimeOffset?) || typeof(T) == typeof(DateTimeOffset))
            {
                DateTimeOffset result;

                if (!String.IsNullOrEmpty(input) && DateTimeOffset.TryParse(input, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
                {
                    return result;
                }

                return null;
            }
            else if (typeof(T) == typeof(DateTime?) || typeof(T) == typeof(DateTime))
            {
                DateTime result;

                if (!String.IsNullOrEmpty(input) && DateTime.TryParse(input, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
                {
                    return result;
                }

                return null;
            }
            else if ((typeof(T) == typeof(bool?)) || (typeof(T) == typeof(bool)))
            {
                bool result;

                if (!String.IsNullOrEmpty(input) && bool.TryParse(input, out result))
                {
                    return result;
                }

                return null;
            }
            else if (typeof(T) == typeof(TimeSpan?) || typeof(T) == typeof(TimeSpan))
            {
                TimeSpan result;

                if (!String.IsNullOrEmpty(input) && TimeSpan.TryParse(input, CultureInfo.InvariantCulture, out result))
                {
                    return result;
                }

                return null;
            }
            else if (typeof(T) == typeof(IPEndPoint))
            {
                IPEndPoint res;

                // ToIpEndPoint throws FormatException when the text has no ':', so this branch can
                // throw rather than return null.
                if (!String.IsNullOrEmpty(input) && BitConverterExtension.ToIpEndPoint(input, out res))
                {
                    return res;
                }

                return null;
            }
            else if (typeof(T) == typeof(string))
            {
                return input;
            }

            return null;
        }

        /// <summary>
        /// Konwertuje ciąg znaków do obiektu <see cref="IPEndPoint"/>.
        /// </summary>
        /// <param name="endPoint">Endpoint w stylu "adres:port", np. localhost:8080. Adres zgodny ze standardem IPv4 lub IPv6.</param>
        /// <param name="result">Obiekt docelowy. Null jeśli metoda zakończy się niepowodzeniem.</param>
        /// <returns>True jeśli konwersja zakończy się sukcesem, w przeciwnym razie false.</returns>
        /// <remarks>Kod pochodzi z pytania na <see href="http://stackoverflow.com/questions/14460124/what-is-the-safest-way-to-resolve-an-ipendpoint-from-a-string">StackOverflow</see>.</remarks>
        /// <exception cref="FormatException">Gdy ciąg znaków nie jest w odpowiednim formacie.</exception>
        public static bool ToIpEndPoint(this string endPoint, out IPEndPoint result)
        {
            // Splits on every ':'. Two parts are read as address and port. More than two are taken
            // as IPv6, with all but the last part joined back into the address, so "fe80::1:8080"
            // gives address fe80::1 and port 8080. A null string fails in Split with
            // NullReferenceException.
            result = null;
            string[] ep = endPoint.Split(new char[] { ':' });
            if (ep.Length < 2) throw new FormatException("Invalid endpoint format");
            IPAddress ip;
            if (ep.Length > 2)
            {
                if (!IPAddress.TryParse(string.Join(":", ep, 0, ep.Length - 1), out ip))
                {
                    return false;
                }
            }
            else
            {
                if (!IPAddress.TryParse(ep[0], out ip))
                {
                    return false;
                }
            }
            int port;
            // NumberStyles.None allows digits only, with no sign or spaces. A port above 65535
            // passes TryParse but makes the IPEndPoint constructor throw
            // ArgumentOutOfRangeException.
            if (!int.TryParse(ep[ep.Length - 1], NumberStyles.None, NumberFormatInfo.CurrentInfo, out port))
            {
                return false;
            }

            result = new IPEndPoint(ip, port);
            return true;
        }

        /// <summary>
        /// Tworzy od odwrotności metody <see cref="StringToIpAddressBytes(string)"/>.
        /// </summary>
        /// <param name="arr">Tablica, w której znajdzie się adres. </param>
        /// <param name="index">Indeks od którego tablica będzie czytana.</param>
        /// <returns>Adres IPv4 jako ciąg znaków.</returns>
        public static string ToIPv4AddressString(this byte[] arr, int index)
        {
            // Reads four bytes from index in array order, with no bounds check of its own.
            return string.Join(".", arr[index], arr[index + 1], arr[index + 2], arr[index + 3]);
        }

        /// <summary>
        /// Zapisuje adres IPv4 do tablicy jako serię bajtów.
        /// </summary>
        /// <param name="address">Adres w formacie ciągu znaków.</param>
        /// <param name="destinationArr">Tablica, na której będzie umieszczony adres.</param>
        /// <param name="index">Indeks od którego będzie zapisywany adres.</param>
        public static void IPv4AddressStringToBytes(this string address, byte[] destinationArr, int index)
        {
            // Only the first four dot-separated parts are used and extra parts are ignored. Fewer
            // than four cause IndexOutOfRangeException, and a part above 255 or not a number makes
            // byte.Parse throw.
            string[] addr = address.Split(new char[] { '.' });
            destinationArr[index] = byte.Parse(addr[0]);
            destinationArr[index + 1] = byte.Parse(addr[1]);
            destinationArr[index + 2] = byte.Parse(addr[2]);
            destinationArr[index + 3] = byte.Parse(addr[3]);
        }

        /// <summary>
        /// Dekoduje kod BCD do liczby całkowitej.
        /// </summary>
        /// <param name="bcd">Tablica zawierająca kod BCD.</param>
        /// <param name="index">Index pierwszego bajtu kodu BCD.</param>
        /// <param name="lenght">Ilość bajtów o "wadze" dziesiętnej. Metoda ta zinterpretuje lenght+1 bajtów o wadze dziesiętnej.</param>
        /// <param name="littleEndian">Prawda - kod BCD ma format little-endian.</param>
        /// <returns>Liczba całkowita zawierająca symbol BCD.</returns>
        [Obsolete("Jest od tego metoda Bcd.ToInt32.")]
        public static int BCDToInt(this byte[] bcd, int index, int lenght, bool littleEndian)
        {
            // Same decoding as BcdToInt, without argument checks. A bad index or length surfaces
            // as IndexOutOfRangeException from the array access.
            int result = 0;

            for (int i = index; i < index + lenght; i++)
            {
                int di = littleEndian ? i : index + lenght - 1 - (i - index);
                byte b = bcd[di];
                int x;
                int y;

                x = b >> 4;
                y = b & 0x0F;

                result = result * 100 + x * 10 + y;
            }
            return result;
        }

        /// <summary>
        /// Przedstawia wartość w formacie BCD jako liczbę całkowitą.
        /// </summary>
        [Obsolete("Można używać metod z klasy Bcd.")]
        public static int IntToBCDInt(this int value)
        {
            // Lays the BCD bytes out low pair first and reads them back in host order. On a
            // little-endian host the hex digits of the result spell the decimal digits: 1234
            // becomes 0x1234 (4660).
            byte[] bytes = new byte[4];
            byte[] bcd = BCDToBytes(value, false);

            Array.Copy(bcd, 0, bytes, 0, 4);
            return BitConverter.ToInt32(bytes, 0);
        }

        [Obsolete("Można używać metod z klasy Bcd.")]
        public static UInt32 IntToBCDUint(this int value)
        {
            byte[] bytes = new byte[4];
            byte[] bcd = BCDToBytes(value, false);

            Array.Copy(bcd, 0, bytes, 0, 4);
            return BitConverter.ToUInt32(bytes, 0);
        }

        [Obsolete("Można używać metod z klasy Bcd.")]
        public static UInt32 UIntToBCDUint(this UInt32 value)
        {
            byte[] bytes = new byte[4];
            byte[] bcd = BCDToBytes(value, false);

            Array.Copy(bcd, 0, bytes, 0, 4);
            return BitConverter.ToUInt32(bytes, 0);
        }

        /// <summary>
        /// Wyciąga liczbę zmiennoprzecinkową z tablicy bajtów.
        /// </summary>
        /// <param name="value">Tablica źródłowa.</param>
        /// <param name="startIndex">Index pierwszego bajtu liczby zmiennoprzecinkowej.</param>
        /// <param name="littleEndian">Prawda - Little-endian, False - Big-endian.</param>
        /// <returns>Liczba zmiennoprzecinkowa.</returns>
        public static float ToSingle(this byte[] value, int startIndex, bool littleEndian)
        {
            if (value == null) throw new ArgumentNullException("value");
            // Reading four bytes needs 0 ≤ startIndex ≤ Length − 4.
            if (startIndex < 0 || startIndex > value.Length - 4) throw new ArgumentOutOfRangeException("startIndex");
            if (BitConverter.IsLittleEndian == littleEndian)
            {
                return BitConverter.ToSingle(value, startIndex);
            }
            else
            {
                // The four bytes from startIndex pass through CopyReverseOrder and are read from
                // index 0 of its result.
                return BitConverter.ToSingle(value.CopyReverseOrder(startIndex, 4), 0);
            }
        }

        /// <summary>
        /// Wyciąga liczbę zmiennoprzecinkową podwójnej precyzji z tablicy bajtów.
        /// </summary>
        /// <param name="value">Tablica źródłowa.</param>
        /// <param name="startIndex">Index pierwszego bajtu liczby zmiennoprzecinkowej podwójnej precyzji.</param>
        /// <param name="littleEndian">Prawda - Little-endian, False - Big-endian.</param>
        /// <returns>Liczba zmiennoprzecinkowa podwójnej precyzji.</returns>
        public static double ToDouble(this byte[] value, int startIndex, bool littleEndian)
        {
            if (value == null) throw new ArgumentNullException("value");
            // Reading eight bytes needs 0 ≤ startIndex ≤ Length − 8.
            if (startIndex < 0 || startIndex > value.Length - 8) throw new ArgumentOutOfRangeException("startIndex");
            if (BitConverter.IsLittleEndian == littleEndian)
            {
                return BitConverter.ToDouble(value, startIndex);
            }
            else
            {
                return BitConverter.ToDouble(value.CopyReverseOrder(startIndex, 8), 0);
            }
        }
        /// <summary>
        /// Konwertuje liczbę zmiennoprzecinkową do tablicy bajtów.
        /// </summary>
        /// <param name="value">Liczba zmiennoprzecinkowa.</param>
        /// <param name="littleEndian">Prawda - Little-endian, False - Big-endian.</param>
        /// <returns>Tablica bajtów.</returns>
        public static byte[] GetBytes(this float value, bool littleEndian)
        {
            var retVal = new byte[4];
            GetBytes(value, littleEndian, retVal, 0);
            return retVal;
        }

        /// <summary>
        /// Konwertuje liczbę zmiennoprzecinkową podwójnej precyzji do tablicy bajtów.
        /// </summary>
        /// <param name="value">Liczba zmiennoprzecinkowa podwójnej precyzji.</param>
        /// <param name="littleEndian">Prawda - Little-endian, False - Big-endian.</param>
        /// <returns>Tablica bajtów.</returns>
        public static byte[] GetBytes(this double value, bool littleEndian)
        {
            var retVal = BitConverter.GetBytes(value);
            // BitConverter.GetBytes returns a new array, so reversing it in place touches nothing
            // else.
            if (BitConverter.IsLittleEndian != littleEndian) Array.Reverse(retVal);
            return retVal;
        }

        /// <summary>
        /// Konwertuje liczbę całkowitą do tablicy bajtów gdzie bajty reprezentują format BCD.
        /// Na przykład liczba 1234 będzie reprezentowane przez pole array[0] równe 0x34 oraz array[1] 0x12.
        /// Obsługuje tylko liczby dodatnie.
        /// </summary>
        /// <param name="littleEndian">Czy tablicę bajtów należy zapisywać indeks-miejsca.</param>
        [Obsolete("Zamiast tego należy używać Bcd.GetBytes.")]
        public static byte[] BCDToBytes(this int val, bool littleEndian)
        {
            // Two decimal digits per byte, low digit in the low nibble. With littleEndian false
            // the lowest pair goes to index 0: 1234 gives {0x34, 0x12, 0x00, 0x00}. With true it
            // goes to index 3: {0x00, 0x00, 0x12, 0x34}. The loop stops once val reaches 0 and
            // unused bytes stay 0, so 0 gives four zero bytes. Only eight digits fit, so anything
            // above 99999999 loses its upper digits.
            byte[] result = new byte[4];

            if (littleEndian)
            {
                for (int i = 3; i >= 0; i--)
                {
                    byte lo = (byte)(val % 10);
                    val /= 10;
                    byte hi = (byte)(val % 10);
                    val /= 10;
                    result[i] = (byte)((hi << 4) + (lo));
                    if (val == 0)
                        break;
                }
            }
            else
            {
                for (int i = 0; i < 4; i++)
                {
                    byte lo = (byte)(val % 10);
                    val /= 10;
                    byte hi = (byte)(val % 10);
                    val /= 10;
                    result[i] = (byte)((hi << 4) + (lo));
                    if (val == 0)
                        break;
                }
            }

            return result;
        }

        [Obsolete("Zamiast tego należy używać Bcd.GetBytes.")]
        public static byte[] BCDToBytes(this uint val, bool littleEndian)
        {
            // Same layout as the int overload. A uint can carry ten digits, and the top two are
            // dropped once the four bytes are full.
            byte[] result = new byte[4];

            if (littleEndian)
            {
                for (int i = 3; i >= 0; i--)
                {
                    byte lo = (byte)(val % 10);
                    val /= 10;
                    byte hi = (byte)(val % 10);
                    val /= 10;
                    result[i] = (byte)((hi << 4) + (lo));
                    if (val == 0)
                        break;
                }
            }
            else
            {
                for (int i = 0; i < 4; i++)
                {
                    byte lo = (byte)(val % 10);
                    val /= 10;
                    byte hi = (byte)(val % 10);
                    val /= 10;
                    result[i] = (byte)((hi << 4) + (lo));
                    if (val == 0)
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Get the bytes of an array of bytes and return its binary string representation
        /// toBase 2 -> 010011101111010110011011110101010101 ...
        /// toBase 8 -> 237453363365132165
        /// toBase 16 -> 027AD9BD55 ...
        /// </summary>
        public static string ToString(this byte[] array, int toBase, string separator)
        {
            if (array == null) throw new ArgumentNullException("array");
            // Each byte goes through Convert.ToString(byte, toBase), which accepts only bases 2,
            // 8, 10 and 16 and does not pad. So 0x02 in base 16 is "2" and 0xAB is "ab". The
            // separator goes between bytes only, never after the last. An empty array gives an
            // empty string.
            bool useSeparator = !string.IsNullOrEmpty(separator);
            // Eight chars per byte is the widest case, base 2.
            StringBuilder hexString = new StringBuilder(array.Length * 8);

            int i;
            for (i = 0; i < array.Length - 1; i++)
            {
                hexString.Append(Convert.ToString(array[i], toBase));
                if (useSeparator)
                    hexString.Append(separator);
            }

            // The last byte is written outside the loop so no separator trails it. The check keeps
            // an empty array from reading index 0.
            if (array.Length != 0)
                hexString.Append(Convert.ToString(array[i], toBase));

            return hexString.ToString();
        }

        /// <summary>
        /// Get the bytes of an array of bytes and return its binary string representation
        /// toBase 2 -> 010011101111010110011011110101010101 ...
        /// toBase 8 -> 237453363365132165
        /// toBase 16 -> 027AD9BD55 ...
        /// </summary>
        public static string ToString<T>(this T @struct, int toBase) where T : struct
        {
            // Passing the host order means GetBytes never reverses, so the bytes appear as the
            // struct lies in memory.
            return ToString(BitConverterExtension.GetBytes<T>(@struct, BitConverter.IsLittleEndian), toBase, string.Empty);
        }

        /// <summary>
        /// Konwertuje strukturę do tablicy bajtów w podanej kolejności.
        /// </summary>
        /// <param name="littleEndian">Prawda - Little-endian, False - Big-endian.</param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        public static byte[] GetBytes<T>(this T @struct, bool littleEndian) where T : struct
        {
            // Marshal.SizeOf gives the unmanaged size, which for structs with layout or
            // marshalling attributes can differ from the managed one. The copy goes through
            // unmanaged memory that finally releases even when StructureToPtr throws. fDeleteOld
            // is false because the block is fresh and holds nothing to release.
            var lenght = Marshal.SizeOf(@struct);
            var retVal = new byte[lenght];
            var ptr = IntPtr.Zero;
            try
            {
                ptr = Marshal.AllocHGlobal(lenght);
                Marshal.StructureToPtr(@struct, ptr, false);
                Marshal.Copy(ptr, retVal, 0, lenght);
            }
            finally
            {
                if (ptr != IntPtr.Zero) { Marshal.FreeHGlobal(ptr); }
            }
            // Reverses the whole buffer, not each field. In a struct of several fields their order
            // flips too: two ushort fields A and B come out as B's bytes then A's, each reversed.
            if (BitConverter.IsLittleEndian != littleEndian) Array.Reverse(retVal);
            return retVal;
        }

        /// <summary>
        /// Dekoduje kod BCD do liczby całkowitej.
        /// </summary>
        /// <param name="bcd">Tablica zawierająca kod BCD.</param>
        /// <param name="index">Index pierwszego bajtu kodu BCD.</param>
        /// <param name="lenght">Ilość bajtów o "wadze" dziesiętnej. Metoda ta zinterpretuje lenght+1 bajtów o wadze dziesiętnej.</param>
        /// <param name="littleEndian">Prawda - kod BCD ma format little-endian.</param>
        /// <returns>Liczba całkowita zawierająca symbol BCD.</returns>
        [Obsolete("Jest od tego metoda Bcd.ToInt32.")]
        public static int BcdToInt(this byte[] bcd, int index, int lenght, bool littleEndian)
        {
            // Each byte holds two decimal digits, high nibble first, so every byte multiplies the
            // running result by 100. With littleEndian true the bytes are taken from index
            // forward, so {0x12, 0x34} gives 1234. With false they are taken from the last byte
            // back and give 3412. Nibbles above 9 are not rejected: 0x1A adds 1*10 + 10 = 20. A
            // length of 0 returns 0. Five bytes hold ten digits, which can exceed Int32.MaxValue.
            if (bcd == null) throw new ArgumentNullException("bcd");
            if (index < 0) throw new IndexOutOfRangeException("index");
            if (index + lenght > bcd.Length) throw new IndexOutOfRangeException("index");
            if (lenght < 0) throw new ArgumentOutOfRangeException("lenght", "lenght can't be less than zero");

            int result = 0;

            for (int i = index; i < index + lenght; ++i)
            {
                int di = littleEndian ? i : index + lenght - 1 - (i - index);
                byte b = bcd[di];

                int x = b >> 4;
                int y = b & 0x0F;

                result = result * 100 + x * 10 + y;
            }
            return result;
        }

        /// <summary>
        /// Przekręca każdy bajt w tablicy bitowo.
        /// </summary>
        /// <param name="value">Bajty do przekręcenia.</param>
        /// <returns>Przekręcone bajty.</returns>
        [SuppressMessage("Apt.Quality Assurance", "Abc5006: Rzutowanie i przypisanie", Justification = "Inaczej się nie da ze względu na błąd kompilatora.")]
        [SuppressMessage("Apt.Quality Assurance", "Abc5008: Logiczne operacje bitowe", Justification = "Logiczne operacje bitowe są wymagane by móc tłumaczyć bity.")]
        public static byte ReverseBits(this byte value)
        {
            // The multiply lays five copies of the byte side by side. The mask keeps one bit from
            // each copy, at positions ten bits apart. The modulo by 1023 (2^10 − 1) then adds the
            // 10-bit groups together, so each kept bit lands in its mirrored place. For example
            // 0x01 becomes 0x80 and 0x0D (0b00001101) becomes 0xB0 (0b10110000). The 64-bit
            // unsigned literals keep the product from being cut to 32 bits.
            return (byte)((value * 0x0202020202UL & 0x010884422010UL) % 1023);
        }

        /// <summary>
        /// Przekształca adres IPv4 na jego reprezentację na czterech bajtach.
        /// </summary>
        /// <param name="ipString">Adres w formacie IPv4 zawarty w ciągu znaków.</param>
        /// <returns>Tablica zawierająca cztery bajty reprezentujące adres IPv4 z ciągu.</returns>
        public static byte[] StringToIpAddressBytes(this string ipString)
        {
            var retVal = new byte[4];
            StringToIpAddressBytes(ipString, retVal, 0);
            return retVal;
        }

        /// <summary>
        /// Przekształca adres IPv4 z formatu ciągu znaków na postać czterech bajtów.
        /// </summary>
        /// <param name="ipString">Adres w formacie IPv4 zawarty w ciągu znaków.</param>
        /// <param name="destinationArray">Tablica na którym adres zostanie zapisany. Musi zawierać conajmniej cztery bajty od indeksu określonego w drugim parametrze.</param>
        /// <param name="destinationIndex">Indeks miejsca w którym będzie zapisany adres IPv4.</param>
        /// <exception cref="ArgumentNullException">Gdy przekazany <paramref name="destinationArray"/> jest null.</exception>
        /// <exception cref="ArgumentOutOfRangeException">Gdy przekazane <paramref name="destinationIndex"/> nie mieści się w zakresie tablicy.</exception>
        public static void StringToIpAddressBytes(this string ipString, byte[] destinationArray, int destinationIndex)
        {
            if (destinationArray == null) throw new ArgumentNullException("destinationArray");
            if (destinationIndex > destinationArray.Length - 4 || destinationIndex < 0) throw new ArgumentOutOfRangeException("destinationIndex");

            // On a little-endian host the first octet of the text goes to the lowest index. On a
            // big-endian host the four octets are written in reverse. Four dot-separated parts are
            // needed, each a number from 0 to 255.
            string[] elements = ipString.Split(new char[] { '.' });
            if (BitConverter.IsLittleEndian)
            {
                destinationArray[destinationIndex] = byte.Parse(elements[0]);
                destinationArray[destinationIndex + 1] = byte.Parse(elements[1]);
                destinationArray[destinationIndex + 2] = byte.Parse(elements[2]);
                destinationArray[destinationIndex + 3] = byte.Parse(elements[3]);
            }
            else
            {
                destinationArray[destinationIndex] = byte.Parse(elements[3]);
                destinationArray[destinationIndex + 1] = byte.Parse(elements[2]);
                destinationArray[destinationIndex + 2] = byte.Parse(elements[1]);
                destinationArray[destinationIndex + 3] = byte.Parse(elements[0]);
            }
        }
        /// <summary>
        /// Zamienia bity liczby na tablicę liczb które są tylko potęgami dwójki.
        /// </summary>
        /// <param name="val">Liczba, która zostanie zdekomponowana na bajty.</param>
        /// <returns>Tablica bajtów, która w sumie daje <paramref name="val"/>.</returns>
        public static byte[] ByteToBytesArr(this byte val)
        {
            // Yields the set bits as powers of two, lowest first: 13 (0b1101) gives {1, 4, 8}, and
            // 0 gives an empty array. powerCounter wraps to 0 after 128, but val is already 0 by
            // then, so the wrapped value is never added.
            List<byte> newArray = new List<byte>();
            byte powerCounter = 1;

            while (val > 0)
            {
                if ((val & 1) > 0)
                {
                    newArray.Add(powerCounter);
                }

                // przesuń w prawo aby sprawdzić następny bit
                val >>= 1;

                // podnieś 2 do kolejnych potęg
                powerCounter <<= 1;
            }

            return newArray.ToArray();
        }

        /// <summary>
        /// Konwertuje wartość <see cref="UInt32"/> niesygnowaną do tablicy bajtów. Bajty są zapisane w kolejności big endian.
        /// </summary>
        /// <param name="value"><see cref="UInt32"/> niesygnowana do konwersji.</param>
        /// <returns>Tablica bajtów zawierająca konwertowany <see cref="UInt32"/> (długość tablicy bajtów wynosi cztery.)</returns>
        public static byte[] GetBytes(this UInt32 value)
        {
            // Passes false, so the layout follows the host-flag rule of the four-byte writer.
            return GetBytes(value, false);
        }
        public static byte[] GetBytes(this UInt16 value)
        {
            return GetBytes(value, false);
        }

        public static void GetBytes(this uint value, bool littleEndian, byte[] destinationArray, int destinationIndex)
        {
            if (destinationArray == null) throw new ArgumentNullException("destinationArray");
            if (destinationIndex < 0) throw new ArgumentOutOfRangeException("destinationIndex", "startIndex can't be less than zero");
            if (destinationIndex + 4 > destinationArray.Length) throw new ArgumentException("array was not long enough", "destinationArray");

            // With littleEndian false on a little-endian host, 0x12345678 is written as {0x12,
            // 0x34, 0x56, 0x78}.
            if (BitConverter.IsLittleEndian == littleEndian)
            {
                destinationArray[destinationIndex + 0] = (byte)(value >> 0);
                destinationArray[destinationIndex + 1] = (byte)(value >> 8);
                destinationArray[destinationIndex + 2] = (byte)(value >> 16);
                destinationArray[destinationIndex + 3] = (byte)(value >> 24);
            }
            else
            {
                destinationArray[destinationIndex + 0] = (byte)(value >> 24);
                destinationArray[destinationIndex + 1] = (byte)(value >> 16);
                destinationArray[destinationIndex + 2] = (byte)(value >> 8);
                destinationArray[destinationIndex + 3] = (byte)(value >> 0);
            }
        }

        public static byte[] GetBytes(this ushort value, bool littleEndian)
        {
            byte[] retval = new byte[2];
            BitConverterExtension.GetBytes(value, littleEndian, retval, 0);
            return retval;
        }

        public static void GetBytes(this ushort value, bool littleEndian, byte[] destinationArray, int destinationIndex)
        {
            if (destinationArray == null)
            {
                throw new ArgumentNullException("destinationArray");
            }
            if (destinationIndex < 0)
            {
                throw new ArgumentOutOfRangeException("destinationIndex", "startIndex can't be less than zero");
            }
            if (destinationIndex + 2 > destinationArray.Length)
            {
                throw new ArgumentException("array was not long enough", "destinationArray");
            }
            if (BitConverter.IsLittleEndian == littleEndian)
            {
                destinationArray[destinationIndex + 0] = (byte)(value >> 0);
                destinationArray[destinationIndex + 1] = (byte)(value >> 8);
            }
            else
            {
                destinationArray[destinationIndex + 0] = (byte)(value >> 8);
                destinationArray[destinationIndex + 1] = (byte)(value >> 0);
            }
        }

        /// <summary>
        /// Konwertuje wartość <see cref="Int32"/> do tablicy bajtów. Bajty są zapisane w kolejności big endian.
        /// </summary>
        /// <param name="value"><see cref="Int32"/> do konwersji.</param>
        /// <returns>Tablica bajtów zawierająca konwertowany <see cref="Int32"/> (długość tablicy bajtów wynosi cztery.)</returns>
        public static byte[] GetBytes(this int value)
        {
            return GetBytes(value, false);
        }

        public static byte[] GetBytes(this int value, bool littleEndian)
        {
            var retVal = new byte[4];
            GetBytes(value, littleEndian, retVal, 0);
            return retVal;
        }

        public static void GetBytes(this ulong value, bool littleEndian, byte[] destinationArray, int destinationIndex)
        {
            if (destinationArray == null) throw new ArgumentNullException("destinationArray");
            if (destinationIndex > destinationArray.Length - 8 || destinationIndex < 0) throw new ArgumentOutOfRangeException("destinationIndex");

            if (BitConverter.IsLittleEndian == littleEndian)
            {
                destinationArray[destinationIndex] = (byte)value;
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
                destinationArray[destinationIndex + 7] = (byte)value;
            }
        }

        public static byte[] GetBytes(this long value, bool littleEndian)
        {
            var retVal = new byte[8];
            GetBytes(value, littleEndian, retVal, 0);
            return retVal;
        }

        public static void GetBytes(this long value, bool littleEndian, byte[] destinationArray, int destinationIndex)
        {
            if (destinationArray == null) throw new ArgumentNullException("destinationArray");
            if (destinationIndex > destinationArray.Length - 8 || destinationIndex < 0) throw new ArgumentOutOfRangeException("destinationIndex");

            if (BitConverter.IsLittleEndian == littleEndian)
            {
                destinationArray[destinationIndex] = (byte)value;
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
                destinationArray[destinationIndex + 7] = (byte)value;
            }
        }

        /// <summary>
        /// Konwertuje wartość <see cref="UInt64"/> niesygnowaną do tablicy bajtów w określonej kolejności.
        /// </summary>
        /// <param name="value"><see cref="UInt64"/> niesygnowana do konwersji.</param>
        /// <param name="littleEndian">Prawda - Little-endian, False - Big-endian.</param>
        /// <returns>Tablica bajtów zawierająca konwertowany <see cref="UInt64"/> (długość tablicy bajtów wynosi osiem.)</returns>
        public static byte[] GetBytes(this ulong value, bool littleEndian)
        {
            var retVal = new byte[8];
            GetBytes(value, littleEndian, retVal, 0);
            return retVal;
        }

        /// <summary>
        /// Konwertuje adres IPv4 w formacie tablicy bajtów na postać ciągu znaków.
        /// </summary>
        [SuppressMessage("Apt.Quality Assurance", "Abc5007: Rzutowanie", Justification = "Konwersja cyfry na liczbę ascii.")]
        [SuppressMessage("Apt.Quality Assurance", "Abc5001: Inwariantowe przypisanie", Justification = "Typ 'byte' nie potrafi przypisać wartości char.")]
        public static string ToIpAddressString(this byte[] value, int startIndex)
        {
            char[] chars = new char[15];
            int cursor = chars.Length;
            byte d1 = value[startIndex + 0];
            byte d2 = value[startIndex + 1];
            byte d3 = value[startIndex + 2];
            byte d4 = value[startIndex + 3];
            do
            {
                chars[--cursor] = (char)('0' + (d4 % 10));
                d4 /= 10;
            } while (d4 > 0);
            chars[--cursor] = '.';
            do
            {
                chars[--cursor] = (char)('0' + (d3 % 10));
                d3 /= 10;
            } while (d3 > 0);
            chars[--cursor] = '.';
            do
            {
                chars[--cursor] = (char)('0' + (d2 % 10));
                d2 /= 10;
            } while (d2 > 0);
            chars[--cursor] = '.';
            do
            {
                chars[--cursor] = (char)('0' + (d1 % 10));
                d1 /= 10;
            } while (d1 > 0);
            // cursor points at the first written char, so the result is just the filled tail of
            // the buffer.
            return new string(chars, cursor, 15 - cursor);
        }

        /// <summary>
        /// Konwertuje ciąg znaków <paramref name="str"/> to tablicy bajtów.
        /// </summary>
        /// <param name="str">Ciąg znaków do konwertowania.</param>
        /// <returns>Tablica bajtów, która zawiera zakodowany w UTF-8 ciąg znaków.</returns>
        public static byte[] GetBytes(this string str)
        {
            // The buffer is sized to the UTF-8 byte count, so chars that take several bytes fit.
            byte[] retVal = new byte[Encoding.UTF8.GetByteCount(str)];
            GetBytes(str, 0, str.Length, retVal, 0);
            return retVal;
        }

        /// <summary>
        /// Konwertuje określoną liczbę znaków <paramref name="length"/> do tablicy bajtów.
        /// </summary>
        /// <param name="str">Ciąg znaków.</param>
        /// <param name="index">Indeks znaku od którego znaki będą konwertowane.</param>
        /// <param name="length">Liczba znaków do konwertowania.</param>
        /// <returns>Tablica bajtów, która zawiera zakodowane w UTF-8 znaki.</returns>
        public static byte[] GetBytes(this string str, int index, int length)
        {
            byte[] retVal = new byte[length];
            GetBytes(str, index, length, retVal, 0);
            return retVal;
        }

        /// <summary>
        /// Konwertuje ciąg znaków do tablicy bajtów na określonym indeksie tablicy, od określonego indeksu znaków.
        /// </summary>
        /// <param name="value">Ciąg znaków.</param>
        /// <param name="charIndex">Indeks znaku od którego znaki będą konwertowane.</param>
        /// <param name="charCount">Liczba znaków do konwertowania.</param>
        /// <param name="destinationArray">Tablica docelowa przyjmująca wyniki.</param>
        /// <param name="destinationIndex">Indeks tablicy od którego będą zapisywane bajty.</param>
        public static void GetBytes(this string value, int charIndex, int charCount, byte[] destinationArray, int destinationIndex)
        {
            if (destinationArray == null) throw new ArgumentNullException("destinationArray");
            // Checks room for charCount bytes, which equals the encoded size only when each char
            // encodes to one byte.
            if (destinationIndex > destinationArray.Length - charCount || destinationIndex < 0) throw new ArgumentOutOfRangeException("destinationIndex");

            Encoding.UTF8.GetBytes(value, charIndex, charCount, destinationArray, destinationIndex);
        }

        /// <summary>
        /// Konwertuje wartość <see cref="Int16"/> do tablicy bajtów w określonej kolejności.
        /// </summary>
        /// <param name="value"><see cref="Int16"/> do konwersji.</param>
        /// <param name="littleEndian">Prawda - Little-endian, False - Big-endian.</param>
        /// <returns>Tablica bajtów zawierająca konwertowany <see cref="Int16"/> (długość tablicy bajtów wynosi dwa.)</returns>
        public static byte[] GetBytes(this short value, bool littleEndian)
        {
            var retVal = new byte[2];
            GetBytes(value, littleEndian, retVal, 0);
            return retVal;
        }

        /// <summary>
        /// Konwertuje wartość <see cref="Int16"/> do przekazanej tablicy bajtów w określonej kolejności.
        /// </summary>
        /// <param name="value"><see cref="Int16"/> do konwersji.</param>
        /// <param name="littleEndian">Prawda - Little-endian, False - Big-endian.</param>
        /// <param name="destinationArray">Tablica bajtów do której będzie przekazana wynikowa wartość.</param>
        /// <param name="destinationIndex">Indeks w tablicy od którego będzie zapisywana wynikowa liczba w pamięci.</param>
        public static void GetBytes(this short value, bool littleEndian, byte[] destinationArray, int destinationIndex)
        {
            if (destinationArray == null)
            {
                throw new ArgumentNullException("destinationArray");
            }
            if (destinationIndex < 0)
            {
                throw new ArgumentOutOfRangeException("destinationIndex", "startIndex can't be less than 0");
            }
            if (destinationIndex + 2 > destinationArray.Length)
            {
                throw new ArgumentException("array is too short", "destinationArray");
            }
            if (BitConverter.IsLittleEndian == littleEndian)
            {
                destinationArray[destinationIndex + 0] = (byte)(value >> 0);
                destinationArray[destinationIndex + 1] = (byte)(value >> 8);
            }
            else
            {
                destinationArray[destinationIndex + 0] = (byte)(value >> 8);
                destinationArray[destinationIndex + 1] = (byte)(value >> 0);
            }
        }

        public static byte[] CopyReverseOrder(this byte[] arr, int index, int length)
        {
            var returned = new byte[length];
            Array.Copy(arr, index, returned, 0, length);
            return Reverse(returned);
        }

        /// <summary>
        /// Odwraca kolejność bajtów w tablicy.
        /// </summary>
        /// <param name="arr">wartości w tablicy</param>
        public static byte[] Reverse(this byte[] arr)
        {
            // Array.Reverse works in place, so the caller's array is changed and the same instance
            // is returned.
            Array.Reverse(arr);
            return arr;
        }


        /// <summary>
        /// Tworzy z tablicy bajtów ciąg znaków UTF-8.
        /// </summary>
        public static string ToAsciiString(this byte[] arr)
        {
            return ToAsciiString(arr, 0, arr.Length);
        }
        /// <summary>
        /// Tworzy z tablicy bajtów ciąg znaków w formacie UTF-8. Dodatkowo obcina znaki od pierwszego znalezionego zera do zakończenia ciągu lub miejsca zdefiniowanego <paramref name="length"/>.
        /// </summary>
        /// <param name="index">Indeks w tablicy od którego będzie tworzony ciąg znaków.</param>
        /// <param name="length">Długość ciągu znaków do utworzenia (zakładając, że nie został on urwany przez znalezienie zera).</param>
        /// <returns>Ciąg znaków w formacie UTF-8.</returns>
        public static string ToAsciiString(this byte[] arr, int index, int length)
        {
            // Stops at the first zero byte inside the range and decodes only what precedes it as
            // UTF-8, so {0x41, 0x42, 0x00, 0x43} gives "AB". Without a zero the full length is
            // decoded.
            int position = index;
            int endIndex = index + length - 1;

            while (position <= endIndex)
            {
                if (arr[position] == 0)
                {
                    length = position - index;
                    break;
                }
                ++position;
            }

            return Encoding.UTF8.GetString(arr, index, length);
        }


        [Obsolete("Zamiast tego: ArrayExtension.ToString.")]
        public static string ToHexString(this byte[] array)
        {
            return ToHexString(array, ' ', string.Empty);
        }

        [Obsolete("Zamiast tego: ArrayExtension.ToString.")]
        public static string ToHexString(this byte[] array, char separator)
        {
            return ToHexString(array, separator, "");
        }
        public static string ToHexString(this byte[] array, char separator, string prefix)
        {
            // For an empty array to becomes -1, which the range overload turns into an empty
            // string.
            return ToHexString(array, 0, array.Length - 1, separator, prefix);
        }

        /// <summary>
        /// Zwraca ciąg znaków reprezentujący tablicę bajtów w formacie szesnastkowym. Pomyślany jako debugowanie.
        /// </summary>
        /// <param name="array">Tablica bajtów z których będzie przygotowany ciąg znaków.</param>
        /// <param name="from">Indeks od którego powinien być stworzony ciąg znaków.</param>
        /// <param name="to">Do którego indeksu powinien być stworony ciąg znaków.</param>
        /// <param name="separator">Znak używany do oddzielania wartości bajtów.</param>
        /// <param name="prefix">Ciąg znaków umieszczony przed każdym z bajtów.</param>
        public static string ToHexString(this byte[] array, int from, int to, char separator, string prefix)
        {
            // to is inclusive. Each byte gets the prefix, two uppercase hex digits and the
            // separator, except the last, which gets no separator. {0x0A, 0xFF} with ' ' and "0x"
            // gives "0x0A 0xFF". If from is greater than to, the result is empty.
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
            // The capacity is the exact output length (two digits, one separator and the prefix
            // per byte, minus one separator). Math.Max keeps it from going negative when the range
            // is empty.
            var ctr = new StringBuilder(Math.Max(0, (to - from + 1) * (3 + prefix.Length) - 1));
            int i;
            for (i = from; i < to; ++i)
            {
                ctr.Append(prefix);
                ctr.AppendFormat("{0:X2}", array[i]);
                ctr.Append(separator);
            }
            // Writes the last byte without a separator. This is false when the range is empty.
            if (i <= to)
            {
                ctr.Append(prefix);
                ctr.AppendFormat("{0:X2}", array[i]);
            }
            return ctr.ToString();
        }

        /// <summary>
        /// Zamienia dwa bajty zapisane w big endian do liczby całkowitej.
        /// </summary>
        public static Int16 ToInt16(this byte[] arr, int index)
        {
            return ToInt16(arr, index, false);
        }

        public static Int16 ToInt16(this byte[] arr, int index, bool littleEndian)
        {
            if (BitConverter.IsLittleEndian == littleEndian)
            {
                return BitConverter.ToInt16(arr, index);
            }
            // A temporary copy is reversed, so the source array is left untouched.
            var ret = new byte[2];
            Array.Copy(arr, index, ret, 0, ret.Length);
            Array.Reverse(ret);
            return BitConverter.ToInt16(ret, 0);
        }

        /// <summary>
        /// Zamienia cztery bajty zapisane w big endian do liczby całkowitej.
        /// </summary>
        public static Int32 ToInt32(this byte[] arr, int index)
        {
            return ToInt32(arr, index, false);
        }

        public static Int32 ToInt32(this byte[] arr, int index, bool littleEndian)
        {
            if (BitConverter.IsLittleEndian == littleEndian)
            {
                return BitConverter.ToInt32(arr, index);
            }
            // Same as ToInt16: only the four-byte copy is reversed.
            var ret = new byte[4];
            Array.Copy(arr, index, ret, 0, ret.Length);
            Array.Reverse(ret);
            return BitConverter.ToInt32(ret, 0);
        }

        public static string ToString(this byte[] arr, int index, int length)
        {
            if (arr == null) throw new ArgumentNullException("arr");
            if (index < 0) throw new IndexOutOfRangeException("index");
            // index + length may not pass the end of the array. A negative length gives an empty
            // string.
            if (index + length > arr.Length) throw new ArgumentOutOfRangeException("index");

            StringBuilder sb = new StringBuilder();

            for (int i = index; i < arr.Length && i < index + length; i++)
            {
                sb.Append(arr[i].ToString("X2"));
                // Every byte, the last included, is followed by a space: {0x01, 0xAB} gives "01 AB
                // ".
                sb.Append(" ");
            }

            return sb.ToString();
        }

        [Obsolete("Zamiast tego: ArrayExtension.ToString. Różnica jest taka, że ta metoda dołącza spację na końcu.")]
        public static string ToString(this byte[] arr, int index)
        {
            StringBuilder sb = new StringBuilder();

            // Reads to the end of the array.
            for (int i = index; i < arr.Length; i++)
            {
                sb.Append(arr[i].ToString("X2"));
                sb.Append(" ");
            }

            return sb.ToString();
        }

        [Obsolete("Zamiast tego: ArrayExtension.ToString. Różnica jest taka, że ta metoda dołącza spację na końcu.")]
        public static string ToString(this byte[] arr)
        {
            // Null input gives null rather than throwing.
            if (arr == null)
                return null;

            StringBuilder sb = new StringBuilder();

            foreach (byte b in arr)
            {
                sb.Append(b.ToString("X2"));
                sb.Append(" ");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Zamienia dwa bajty zapisane w big endian do liczby całkowitej.
        /// </summary>
        public static UInt16 ToUInt16(this byte[] arr)
        {
            return ToUInt16(arr, 0);
        }
        public static UInt16 ToUInt16(this byte[] arr, int index)
        {
            return ToUInt16(arr, index, false);
        }
        public static UInt16 ToUInt16(this byte[] arr, bool littleEndian)
        {
            return ToUInt16(arr, 0, littleEndian);
        }
        public static UInt16 ToUInt16(this byte[] data, int index, bool littleEndian)
        {
            if (data == null) throw new ArgumentNullException("data");
            if (index < 0) throw new ArgumentOutOfRangeException("index", "index can't be less than zero");
            if (index + 2 > data.Length) throw new ArgumentException("array was not long enough", "data");
            if (BitConverter.IsLittleEndian == littleEndian)
            {
                // With littleEndian true on a little-endian host, {0x34, 0x12} gives 0x1234.
                return (UInt16)(data[index + 1] << 8 | data[index]);
            }
            return (UInt16)(data[index + 0] << 8 | data[index + 1]);
        }
        public static Int32 ToInt24(this byte[] arr, bool littleEndian, int index)
        {
            // The flag is used directly, with no host check. Three bytes give 0 to 16777215 with
            // no sign extension: big-endian {0x01, 0x02, 0x03} is 0x010203 (66051). Three bytes
            // must exist from index.
            if (littleEndian)
            {
                return (arr[index + 2] << 8 | arr[index + 1]) << 8 | arr[index];
            }

            return (arr[index] << 8 | arr[index + 1]) << 8 | arr[index + 2];
        }

        /// <summary>
        /// Zamienia cztery bajty zapisane w big endian do liczby całkowitej bez znaku.
        /// </summary>
        public static UInt32 ToUInt32(this byte[] arr)
        {
            return ToUInt32(arr, 0);
        }
        public static UInt32 ToUInt32(this byte[] arr, int index)
        {
            // A four-byte big-endian read through the sized reader.
            return ToUInt32(arr, index, 4, false);
        }
        public static UInt32 ToUInt32(this byte[] arr, int index, bool littleEndian)
        {
            return ToUInt32(arr, index, 4, littleEndian);
        }
        public static byte[] GetBytes(this uint value, bool littleEndian)
        {
            var retVal = new byte[4];
            GetBytes(value, littleEndian, retVal, 0);
            return retVal;
        }


        /// <summary>
        /// Konwertuje wartość <see cref="Single"/> do tablicy bajtów w określonej kolejności.
        /// </summary>
        /// <param name="value">Liczba zmiennoprzecinkowa do konwersji.</param>
        /// <param name="littleEndian">Prawda - <paramref name="value"/> zostanie zapisane w formie little endian, fałsz - w formie big endian.</param>
        /// <param name="destinationArray">Tablica bajtów do której będzie przekazane <paramref name="value"/>.</param>
        /// <param name="destinationIndex">Indeks w tablicy od którego będzie zapisywane <paramref name="value"/>.</param>
        public static void GetBytes(this float value, bool littleEndian, byte[] destinationArray, int destinationIndex)
        {
            // No argument checks here. A null or short destination fails with the usual exceptions
            // from the array writes.
            byte[] bytes = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian == littleEndian)
            {
                destinationArray[destinationIndex + 0] = bytes[0];
                destinationArray[destinationIndex + 1] = bytes[1];
                destinationArray[destinationIndex + 2] = bytes[2];
                destinationArray[destinationIndex + 3] = bytes[3];
            }
            else
            {
                destinationArray[destinationIndex + 0] = bytes[3];
                destinationArray[destinationIndex + 1] = bytes[2];
                destinationArray[destinationIndex + 2] = bytes[1];
                destinationArray[destinationIndex + 3] = bytes[0];
            }
        }

        /// <summary>
        /// Konwertuje wartość do tablicy bajtów o podanej kolejności i długości.
        /// </summary>
        /// <param name="sizeInBytes">Rozmiar w bajtach: zakres od 1 do 4.</param>
        [SuppressMessage("Microsoft.Design", "CA1061:DoNotHideBaseClassMethods")]
        [SuppressMessage("Apt.Quality Assurance", "Abc5008: Logiczne operacje bitowe", Justification = "Metoda służy do bitowego przypisywania wartości.")]
        public static void GetBytes(this uint value, int sizeInBytes, bool littleEndian, byte[] destinationArray, int destinationIndex)
        {
            if (destinationArray == null) throw new ArgumentNullException("destinationArray");
            if (destinationIndex < 0) throw new ArgumentOutOfRangeException("destinationIndex", "startIndex can't be less than zero");
            // The length check runs first, so an oversize sizeInBytes can fail here with
            // ArgumentException before the range error at the end. Sizes below 4 keep the
            // low-order bytes and drop the rest. 0x12345678 with size 3, big-endian, on a
            // little-endian host gives {0x34, 0x56, 0x78}.
            if (destinationIndex + sizeInBytes > destinationArray.Length) throw new ArgumentException("array was not long enough", "destinationArray");

            if (BitConverter.IsLittleEndian == littleEndian)
            {
                switch (sizeInBytes)
                {
                    case 4:
                        destinationArray[destinationIndex + 0] = (byte)(value >> 0);
                        destinationArray[destinationIndex + 1] = (byte)(value >> 8);
                        destinationArray[destinationIndex + 2] = (byte)(value >> 16);
                        destinationArray[destinationIndex + 3] = (byte)(value >> 24);
                        return;
                    case 3:
                        destinationArray[destinationIndex + 0] = (byte)(value >> 0);
                        destinationArray[destinationIndex + 1] = (byte)(value >> 8);
                        destinationArray[destinationIndex + 2] = (byte)(value >> 16);
                        return;
                    case 2:
                        destinationArray[destinationIndex + 0] = (byte)(value >> 0);
                        destinationArray[destinationIndex + 1] = (byte)(value >> 8);
                        return;
                    case 1:
                        destinationArray[destinationIndex + 0] = (byte)(value >> 0);
                        return;
                }
            }
            else
            {
                switch (sizeInBytes)
                {
                    case 4:
                        destinationArray[destinationIndex + 0] = (byte)(value >> 24);
                        destinationArray[destinationIndex + 1] = (byte)(value >> 16);
                        destinationArray[destinationIndex + 2] = (byte)(value >> 8);
                        destinationArray[destinationIndex + 3] = (byte)(value >> 0);
                        return;
                    case 3:
                        destinationArray[destinationIndex + 0] = (byte)(value >> 16);
                        destinationArray[destinationIndex + 1] = (byte)(value >> 8);
                        destinationArray[destinationIndex + 2] = (byte)(value >> 0);
                        return;
                    case 2:
                        destinationArray[destinationIndex + 0] = (byte)(value >> 8);
                        destinationArray[destinationIndex + 1] = (byte)(value >> 0);
                        return;
                    case 1:
                        destinationArray[destinationIndex + 0] = (byte)(value >> 0);
                        return;
                }
            }
            // Reached only when sizeInBytes is not 1 to 4, and nothing has been written by then.
            throw new ArgumentOutOfRangeException("sizeInBytes", "sizeInBytes is out of range <1; 4>");
        }

        public static byte[] GetBytes(this int value, int sizeInBytes, bool littleEndian)
        {
            var retVal = new byte[sizeInBytes];
            GetBytes(value, sizeInBytes, littleEndian, retVal, 0);
            return retVal;
        }

        public static void GetBytes(this int value, bool littleEndian, byte[] destinationArray, int destinationIndex)
        {
            if (destinationArray == null) throw new ArgumentNullException("destinationArray");
            if (destinationIndex < 0) throw new ArgumentOutOfRangeException("destinationIndex", "startIndex can't be less than 0");
            if (destinationIndex + 4 > destinationArray.Length) throw new ArgumentException("array is too short", "destinationArray");
            if (BitConverter.IsLittleEndian == littleEndian)
            {
                destinationArray[destinationIndex + 0] = (byte)(value >> 0);
                destinationArray[destinationIndex + 1] = (byte)(value >> 8);
                destinationArray[destinationIndex + 2] = (byte)(value >> 16);
                destinationArray[destinationIndex + 3] = (byte)(value >> 24);
            }
            else
            {
                destinationArray[destinationIndex + 0] = (byte)(value >> 24);
                destinationArray[destinationIndex + 1] = (byte)(value >> 16);
                destinationArray[destinationIndex + 2] = (byte)(value >> 8);
                destinationArray[destinationIndex + 3] = (byte)(value >> 0);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1061:DoNotHideBaseClassMethods")]
        [SuppressMessage("Apt.Quality Assurance", "Abc5008: Logiczne operacje bitowe", Justification = "Metoda służy do bitowego ustawiania słowa z bajtów.")]
        public static void GetBytes(this int value, int sizeInBytes, bool littleEndian, byte[] destinationArray, int destinationIndex)
        {
            if (destinationArray == null) throw new ArgumentNullException("destinationArray");
            if (destinationIndex < 0) throw new ArgumentOutOfRangeException("destinationIndex", "startIndex can't be less than zero");
            // Negative values are cut the same way, keeping their two's-complement bytes, so -1
            // with size 2 gives {0xFF, 0xFF}.
            if (destinationIndex + sizeInBytes > destinationArray.Length) throw new ArgumentException("array was not long enough", "destinationArray");

            if (BitConverter.IsLittleEndian == littleEndian)
            {
                switch (sizeInBytes)
                {
                    case 4:
                        destinationArray[destinationIndex + 0] = (byte)(value >> 0);
                        destinationArray[destinationIndex + 1] = (byte)(value >> 8);
                        destinationArray[destinationIndex + 2] = (byte)(value >> 16);
                        destinationArray[destinationIndex + 3] = (byte)(value >> 24);
                        return;
                    case 3:
                        destinationArray[destinationIndex + 0] = (byte)(value >> 0);
                        destinationArray[destinationIndex + 1] = (byte)(value >> 8);
                        destinationArray[destinationIndex + 2] = (byte)(value >> 16);
                        return;
                    case 2:
                        destinationArray[destinationIndex + 0] = (byte)(value >> 0);
                        destinationArray[destinationIndex + 1] = (byte)(value >> 8);
                        return;
                    case 1:
                        destinationArray[destinationIndex + 0] = (byte)(value >> 0);
                        return;
                }
            }
            else
            {
                switch (sizeInBytes)
                {
                    case 4:
                        destinationArray[destinationIndex + 0] = (byte)(value >> 24);
                        destinationArray[destinationIndex + 1] = (byte)(value >> 16);
                        destinationArray[destinationIndex + 2] = (byte)(value >> 8);
                        destinationArray[destinationIndex + 3] = (byte)(value >> 0);
                        return;
                    case 3:
                        destinationArray[destinationIndex + 0] = (byte)(value >> 16);
                        destinationArray[destinationIndex + 1] = (byte)(value >> 8);
                        destinationArray[destinationIndex + 2] = (byte)(value >> 0);
                        return;
                    case 2:
                        destinationArray[destinationIndex + 0] = (byte)(value >> 8);
                        destinationArray[destinationIndex + 1] = (byte)(value >> 0);
                        return;
                    case 1:
                        destinationArray[destinationIndex + 0] = (byte)(value >> 0);
                        return;
                }
            }
            throw new ArgumentOutOfRangeException("sizeInBytes", "sizeInBytes is out of range <1; 4>");
        }

        [SuppressMessage("Apt.Quality Assurance", "Abc5008: Logiczne operacje bitowe", Justification = "Bitowe operacje logiczne służą do zamiany tablicy bajtów na liczbę.")]
        public static Int32 ToInt32(this byte[] data, int index, int size, bool littleEndian)
        {
            if (data == null) throw new ArgumentNullException("data");
            if (index < 0) throw new ArgumentOutOfRangeException("index", "index can't be less than zero");
            if (size < 0) throw new ArgumentOutOfRangeException("size", "size can't be less than zero");
            if (size > 4) throw new ArgumentOutOfRangeException("size", "size can't be greater than 4");
            if (index + size > data.Length) throw new ArgumentException("array was not long enough", "data");
            // Both loops below are do-while and would read one byte even at size 0, so an empty
            // field returns here first.
            if (size == 0) return 0;
            Int32 retVal = 0;
            // Reads 0 to 4 bytes as one number. When the requested order differs from the host
            // flag, bytes are taken first to last, so the first byte ends up most significant.
            // Otherwise they are taken last to first. For example {0x12, 0x34, 0x56} with size 3
            // in big-endian on a little-endian host gives 0x123456 (1193046). Sizes below 4 are
            // not sign-extended, so {0xFF, 0xFF, 0xFF} gives 16777215, not -1. Only a full 4-byte
            // read can come out negative.
            if (BitConverter.IsLittleEndian != littleEndian)
            {
                int iend = index + size;
                do
                {
                    retVal <<= 8;
                    retVal |= data[index];
                    index++;
                }
                while (index < iend);
                return retVal;
            }
            else
            {
                int istart = index;
                // Start at the last byte of the field and walk back to istart, so the byte at the
                // highest offset ends up most significant.
                index += size - 1;

                do
                {
                    retVal <<= 8;
                    retVal |= data[index];
                    index--;
                }
                while (index >= istart);
                return retVal;
            }
        }

        [SuppressMessage("Apt.Quality Assurance", "Abc5008: Logiczne operacje bitowe", Justification = "Bitowe operacje logiczne służą do zamiany tablicy bajtów na liczbę.")]
        public static UInt32 ToUInt32(this byte[] data, int index, int size, bool littleEndian)
        {
            if (data == null) throw new ArgumentNullException("data");
            if (index < 0) throw new ArgumentOutOfRangeException("index", "index can't be less than zero");
            if (size < 0) throw new ArgumentOutOfRangeException("size", "size can't be less than zero");
            if (size > 4) throw new ArgumentOutOfRangeException("size", "size can't be greater than 4");
            if (index + size > data.Length) throw new ArgumentException("array was not long enough", "data");
            if (size == 0) return 0;
            UInt32 retVal = 0;
            // Same rules as the Int32 reader, but the result is never negative: {0xFF, 0xFF, 0xFF,
            // 0xFF} gives 4294967295.
            if (BitConverter.IsLittleEndian != littleEndian)
            {
                int iend = index + size;
                do
                {
                    retVal <<= 8;
                    retVal |= data[index];
                    index++;
                }
                while (index < iend);
                return retVal;
            }
            else
            {
                int istart = index;
                index += size - 1;

                do
                {
                    retVal <<= 8;
                    retVal |= data[index];
                    index--;
                }
                while (index >= istart);
                return retVal;
            }
        }

        [SuppressMessage("Apt.Quality Assurance", "Abc5005: Arytmetyka na przypisaniu", Justification = "Build-in.")]
        public static UInt64 ToUInt64(this byte[] value, int startIndex, bool littleEndian)
        {
            if (value == null) throw new ArgumentNullException("value");
            if (startIndex > value.Length - 8 || startIndex < 0) throw new ArgumentOutOfRangeException("startIndex");
            if (BitConverter.IsLittleEndian == littleEndian)
            {
                // num collects the bytes at offsets 7 to 4 as the upper 32 bits. The low half is
                // built from offsets 3 to 0, and num is shifted into place last. Each byte is
                // widened to 64 bits before its shift, so num << 32 keeps all its bits.
                UInt64 num = (UInt64)value[startIndex + 7] << 24 | (UInt64)value[startIndex + 6] << 16 | (UInt64)value[startIndex + 5] << 8 | value[startIndex + 4];
                return (UInt64)value[startIndex + 3] << 24 | (UInt64)value[startIndex + 2] << 16 | (UInt64)value[startIndex + 1] << 8 | value[startIndex] | num << 32;
            }
            // Opposite layout: offsets 0 to 3 form the upper half and 4 to 7 the lower, so
            // {0,0,0,1,0,0,0,2} gives 0x0000000100000002.
            UInt64 num2 = (UInt64)value[startIndex] << 24 | (UInt64)value[startIndex + 1] << 16 | (UInt64)value[startIndex + 2] << 8 | value[startIndex + 3];
            return (UInt64)value[startIndex + 4] << 24 | (UInt64)value[startIndex + 5] << 16 | (UInt64)value[startIndex + 6] << 8 | value[startIndex + 7] | num2 << 32;
        }

        [SuppressMessage("Apt.Quality Assurance", "Abc5005: Arytmetyka na przypisaniu", Justification = "Build-in.")]
        public static Int64 ToInt64(this byte[] value, int startIndex, bool littleEndian)
        {
            if (value == null) throw new ArgumentNullException("value");
            if (startIndex > value.Length - 8 || startIndex < 0) throw new ArgumentOutOfRangeException("startIndex");
            if (BitConverter.IsLittleEndian == littleEndian)
            {
                // Same split as ToUInt64. A set high bit in the byte that lands on top makes the
                // result negative.
                Int64 num = (Int64)value[startIndex + 7] << 24 | (Int64)value[startIndex + 6] << 16 | (Int64)value[startIndex + 5] << 8 | value[startIndex + 4];
                return (Int64)value[startIndex + 3] << 24 | (Int64)value[startIndex + 2] << 16 | (Int64)value[startIndex + 1] << 8 | value[startIndex] | num << 32;
            }
            Int64 num2 = (Int64)value[startIndex] << 24 | (Int64)value[startIndex + 1] << 16 | (Int64)value[startIndex + 2] << 8 | value[startIndex + 3];
            return (Int64)value[startIndex + 4] << 24 | (Int64)value[startIndex + 5] << 16 | (Int64)value[startIndex + 6] << 8 | value[startIndex + 7] | num2 << 32;
        }
    }
}
