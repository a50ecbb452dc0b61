/*
 * Converts between three-letter codes and a 15-bit number with five bits per letter, each letter
 * stored as its character code minus 64. For example, "ABC" encodes to 1<<10 | 2<<5 | 3 = 1091,
 * and decoding 1091 gives 1, 2 and 3, which add back to "ABC".
 */
using Apt.Utils.Conversion;
using System;
using System.Text;

namespace AT.Communication.Protocols.Wmbus.Data
{
    public class MField
    {
        public static string Decode(byte[] data, int index)
        {
            // Reads the low byte at index and the high byte after it, then clears the top bit;
            // returns null when the second byte is past the end.
            if (data.Length > index + 1)
            {
                return Decode((ushort)((data[index + 1] << 8 | data[index]) & 0x7fff));
            }
            else
                return null;
        }
        public static string Decode(ushort data)
        {
            try
            {
                byte c1 = (byte)(data / (32 * 32));
                byte c2 = (byte)(((data) - (c1 * (32 * 32))) / 32);
                byte c3 = (byte)((data) - (c1 * (32 * 32)) - (c2 * 32));
                
                c1 += 64;c2 += 64;c3 += 64;

                    return (((char)c1).ToString() + ((char)c2).ToString() + ((char)c3).ToString()).ToUpper();
            }
            catch (Exception)
            {
                return "";
            }
        }

        public static ushort GetCode(string kod)
        {
            // Needs at least three characters, and only the first three are used.
            return (ushort)((((kod[0] - 64) & 0x7F) << 10) | (((kod[1] - 64) & 0x1F) << 5) | ((kod[2] - 64) & 0x1F));
        }

        public static byte[] GetBytes(string kod)
        {
            return BitConverterExtension.GetBytes(GetCode(kod), true);
        }
    }
}
