/*
 * Static helpers that convert between hex text, bytes and integers, check user-entered strings,
 * and build block-label and block-value strings for display. The class holds no state, so calls
 * can be made in any order. Most parsers first strip spaces, hyphens and Environment.NewLine.
 * Two-byte values are high byte first in ConvertIntTo2BytesHexaFormat,
 * Convert2BytesHexaFormatToInt, ConvertstringToInt and BuildArrayBlocks. The array formatters
 * render each byte as two upper-case hex digits followed by a space.
 */
using System;
using System.Linq;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.NfcV.Commands
{
    public class Helper
    {
        // ISO 15693 request flags (high data rate; with the protocol extension flag for two-byte block addresses) and commands.
        public const byte FLAGS_HIGH_DATARATE_NBSLOT1_0 = 0x02;
        public const byte FLAGS_HIGH_DATARATE_NBSLOT1_2 = 0x0A;
        public const byte CMD_READ_SINGLE_BLOCK = 0x20;
        public const byte CMD_READ_SEVERAL_BLOCKS = 0x23;

        #region Functions
        /************************ UI HELPER **************************/

        public static string CastHexKeyboard(string sInput)
        {
            if (sInput == null)
                throw new ArgumentNullException("sInput");

            var sOutput = "";
            sInput = sInput.ToUpper();
            var t = sInput.ToCharArray();

            for (var i = 0; i < sInput.Length; i++)
            {
                // Any character outside 0-9 and A-E is replaced by 'F', and 'F' itself stays 'F',
                // so the output keeps the input's length and holds only upper-case hex digits;
                // "1g-f" becomes "1FFF".
                if (t[i] != '0' &&
                 t[i] != '1' &&
                 t[i] != '2' &&
                 t[i] != '3' &&
                 t[i] != '4' &&
                 t[i] != '5' &&
                 t[i] != '6' &&
                 t[i] != '7' &&
                 t[i] != '8' &&
                 t[i] != '9' &&
                 t[i] != 'A' &&
                 t[i] != 'B' &&
                 t[i] != 'C' &&
                 t[i] != 'D' &&
                 t[i] != 'E')
                {
                    t[i] = 'F';
                }

                sOutput += t[i];
            }

            return sOutput;
        }

        /// <summary>
        /// Returns true only if every character, after upper-casing, is a hex digit; the loop does
        /// not stop at the first miss, and an empty string yields true.
        /// </summary>
        public static bool CheckDataHexa(string sInput)
        {
            if (sInput == null)
                throw new ArgumentNullException("sInput");

            var bRet = true;
            sInput = sInput.ToUpper();
            var t = sInput.ToCharArray();

            for (var i = 0; i < sInput.Length; i++)
            {
                if (t[i] != '0' &&
                    t[i] != '1' &&
                    t[i] != '2' &&
                    t[i] != '3' &&
                    t[i] != '4' &&
                    t[i] != '5' &&
                    t[i] != '6' &&
                    t[i] != '7' &&
                    t[i] != '8' &&
                    t[i] != '9' &&
                    t[i] != 'A' &&
                    t[i] != 'B' &&
                    t[i] != 'C' &&
                    t[i] != 'D' &&
                    t[i] != 'E' &&
                    t[i] != 'F')
                {
                    bRet = false;
                }
            }

            return bRet;
        }

        /// <summary>
        /// Keeps only the hex digits of the upper-cased input and drops everything else, so "0a-1z"
        /// becomes "0A1"; the result may be shorter than the input, or empty.
        /// </summary>
        public static string CheckAndChangeDataHexa(string sInput)
        {
            if (sInput == null)
                throw new ArgumentNullException("sInput");

            var sRet = "";
            sInput = sInput.ToUpper();
            var t = sInput.ToCharArray();

            for (var i = 0; i < sInput.Length; i++)
            {
                if (t[i] == '0' ||
                    t[i] == '1' ||
                    t[i] == '2' ||
                    t[i] == '3' ||
                    t[i] == '4' ||
                    t[i] == '5' ||
                    t[i] == '6' ||
                    t[i] == '7' ||
                    t[i] == '8' ||
                    t[i] == '9' ||
                    t[i] == 'A' ||
                    t[i] == 'B' ||
                    t[i] == 'C' ||
                    t[i] == 'D' ||
                    t[i] == 'E' ||
                    t[i] == 'F')
                {
                    sRet += t[i];
                }
            }

            return sRet;
        }

        /// <summary>
        /// Accepts only ASCII letters in either case, digits, '.' and '_'; nothing is upper-cased
        /// here, and an empty string returns true.
        /// </summary>
        public static bool CheckFileName(string sInput)
        {
            if (sInput == null)
                throw new ArgumentNullException("sInput");

            var bRet = true;
            var t = sInput.ToCharArray();

            for (var i = 0; i < sInput.Length; i++)
            {
                if (t[i] != '0' &&
                    t[i] != '1' &&
                    t[i] != '2' &&
                    t[i] != '3' &&
                    t[i] != '4' &&
                    t[i] != '5' &&
                    t[i] != '6' &&
                    t[i] != '7' &&
                    t[i] != '8' &&
                    t[i] != '9' &&
                    t[i] != 'a' &&
                    t[i] != 'b' &&
                    t[i] != 'c' &&
                    t[i] != 'd' &&
                    t[i] != 'e' &&
                    t[i] != 'f' &&
                    t[i] != 'g' &&
                    t[i] != 'h' &&
                    t[i] != 'i' &&
                    t[i] != 'j' &&
                    t[i] != 'k' &&
                    t[i] != 'l' &&
                    t[i] != 'm' &&
                    t[i] != 'n' &&
                    t[i] != 'o' &&
                    t[i] != 'p' &&
                    t[i] != 'q' &&
                    t[i] != 'r' &&
                    t[i] != 's' &&
                    t[i] != 't' &&
                    t[i] != 'u' &&
                    t[i] != 'v' &&
                    t[i] != 'w' &&
                    t[i] != 'x' &&
                    t[i] != 'y' &&
                    t[i] != 'z' &&
                    t[i] != 'A' &&
                    t[i] != 'B' &&
                    t[i] != 'C' &&
                    t[i] != 'D' &&
                    t[i] != 'E' &&
                    t[i] != 'F' &&
                    t[i] != 'G' &&
                    t[i] != 'H' &&
                    t[i] != 'I' &&
                    t[i] != 'J' &&
                    t[i] != 'K' &&
                    t[i] != 'L' &&
                    t[i] != 'M' &&
                    t[i] != 'N' &&
                    t[i] != 'O' &&
                    t[i] != 'P' &&
                    t[i] != 'Q' &&
                    t[i] != 'R' &&
                    t[i] != 'S' &&
                    t[i] != 'T' &&
                    t[i] != 'U' &&
                    t[i] != 'V' &&
                    t[i] != 'W' &&
                    t[i] != 'X' &&
                    t[i] != 'Y' &&
                    t[i] != 'Z' &&
                    t[i] != '.' &&
                    t[i] != '_')
                {
                    bRet = false;
                }
            }

            return bRet;
        }

        /// <summary>
        /// Formats one byte as two upper-case hex digits, so 10 becomes "0A".
        /// </summary>
        public static string ConvertHexByteToString(byte byteToConvert)
        {
            return byteToConvert.ToString("X2");
        }

        public static string ConvertHexByteArrayTostring(byte[] byteArrayToConvert)
        {
            if (byteArrayToConvert == null)
                throw new ArgumentNullException("byteArrayToConvert");

            // Every byte is followed by one space, the last one included, so {0x01, 0xAB} gives
            // "01 AB " and an empty array gives "".
            return byteArrayToConvert.Aggregate("", (current, t) => current + (ConvertHexByteToString(t) + " "));
        }

        /// <summary>
        /// Renders the value as two high-byte-first bytes, so 300 gives "01 2C ".
        /// </summary>
        public static string ConvertIntToHexFormatstring(int iNumberToConvert)
        {
            return ConvertHexByteArrayTostring(ConvertIntTo2BytesHexaFormat(iNumberToConvert));
        }

        public static byte[] ConvertStringToHexBytesArray(string stringToConvert)
        {
            // Characters are read in pairs after upper-casing and stripping: a digit at an even
            // index adds its value times 16, and a digit at an odd index adds its value and
            // completes the byte. "1A" gives 16 + 10 = 26. A character that is not a hex digit
            // adds 0. A trailing odd character is dropped, because no byte is stored after it.
            stringToConvert = stringToConvert.ToUpper();
            stringToConvert = stringToConvert.Replace(" ", "").Replace("-", "").Replace(Environment.NewLine, "");
            var buffer = stringToConvert.ToCharArray();
            const string hexDigitNumberRef = ("0123456789ABCDEF");
            var count = 0;
            var byteArrayToBeReturned = new byte[stringToConvert.Length / 2];

            for (var i = 0; i < stringToConvert.Length; i++)
            {
                for (var j = 0; j <= 15; j++)
                {
                    if (buffer[i] == hexDigitNumberRef[j])
                    {
                        if (i % 2 == 1)
                        {
                            count += j;
                            // Setting j to 15 ends the inner search as soon as the digit is found.
                            j = 15;
                        }
                        else
                            if (i % 2 == 0)
                        {
                            count += j * 16;
                            j = 15;
                        }
                    }
                }
                // The byte is written and the accumulator cleared only after the second digit of a
                // pair.
                if (i % 2 == 1)
                {
                    byteArrayToBeReturned[i / 2] = (byte)(count);
                    count = 0;
                }
            }
            return byteArrayToBeReturned;
        }

        /// <summary>
        /// Only the first two characters left after stripping are read, high digit first. The text
        /// is not upper-cased, so only '0'-'9' and 'A'-'F' match, and any other character adds 0.
        /// Fewer than two remaining characters makes buffer[1] go out of range.
        /// </summary>
        public static byte ConvertstringToHexByte(string stringToConvert)
        {
            stringToConvert = stringToConvert.Replace(" ", "").Replace("-", "").Replace(Environment.NewLine, "");
            var buffer = stringToConvert.ToCharArray();
            const string sHexRef = "0123456789ABCDEF";
            var count = 0;
            for (var i = 0; i <= 1; i++)
            {
                for (var j = 0; j <= 15; j++)
                {
                    if (buffer[i] == sHexRef[j])
                    {
                        if (i == 1)
                        {
                            count += j;
                            j = 15;
                        }
                        else
                            if (i == 0)
                        {
                            count += j * 16;
                            j = 15;
                        }
                    }
                }

            }
            return (byte)(count);
        }

        /// <summary>
        /// After stripping, the string is left-padded with '0' up to nbOfDigit, so "1A" with 4
        /// gives "001A"; a longer string is returned unchanged, not cut.
        /// </summary>
        public static string StringForceDigit(string sstringToFormat, int nbOfDigit)
        {
            var rtString = sstringToFormat.Replace(" ", "").Replace("-", "").Replace(Environment.NewLine, "");
            if (rtString.Length == nbOfDigit) return rtString;
            if (rtString.Length < nbOfDigit)
            {
                while (rtString.Length != nbOfDigit)
                {
                    rtString = "0" + rtString;
                }
            }
            return rtString;
        }

        /// <summary>
        /// Splits the value into the high byte and then the low byte, so 300 gives {1, 44}; the low
        /// byte is what remains after whole multiples of 256.
        /// </summary>
        public static byte[] ConvertIntTo2BytesHexaFormat(int numberToConvert)
        {
            return new[] { (byte)(numberToConvert / 256), (byte)(numberToConvert - 256 * (numberToConvert / 256)) };
        }

        /// <summary>
        /// Inverse of ConvertIntTo2BytesHexaFormat: element 0 is the high byte, so {1, 44} gives
        /// 300. The array needs at least two elements.
        /// </summary>
        public static int Convert2BytesHexaFormatToInt(byte[] arrayToConvert)
        {
            return arrayToConvert[1] + (arrayToConvert[0] * 256);
        }

        public static int ConvertstringToInt(string nbOfBlocks)
        {
            int blockCount;
            // With more than two characters, the first pair is the high byte and the next pair the
            // low byte, so "012C" gives 44 + 1 * 256 = 300. Characters after the fourth are
            // ignored, and input of one or three characters makes Substring run past the end.
            if (nbOfBlocks.Length > 2)
            {
                var firstString = nbOfBlocks.Substring(0, 2);
                blockCount = int.Parse(nbOfBlocks.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                var iFirstPart = int.Parse(firstString, System.Globalization.NumberStyles.HexNumber);
                blockCount += iFirstPart * 256;
            }
            else
            {
                blockCount = int.Parse(nbOfBlocks.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
            }

            return blockCount;
        }

        /************************ END UI HELPER **************************/

        /************************ UI METHOD **************************/

        public static string[] BuildArrayBlocks(byte[] addressStart, int length)
        {

            var arrayBlocks = new string[length];

            // The start address is high byte first, and the labels count up from it. So {0x00,
            // 0x10} with length 2 gives "Block  00 10 " and "Block  00 11 ", with two spaces after
            // "Block" and a trailing space from the formatter.
            int iOffset = addressStart[1];
            iOffset += 256 * addressStart[0];

            for (var i = 0; i < length; i++)
            {
                arrayBlocks[i] = "Block  " + ConvertIntToHexFormatstring(i + iOffset).ToUpper();
            }
            return arrayBlocks;
        }

        //read the value of the block : first value is 00 (NfcV) other values = block's value 
        public static string[] BuildArrayValueBlocks(byte[] readMultipleBlockAnswer, int length)
        {
            var arrayBlockValues = new string[length];
            // j advances four bytes per block from index 1, so the answer must hold at least 1 + 4
            // * length bytes; with length 2 it reads indices 1-4 and then 5-8.
            var j = 1;
            for (var i = 0; i < length; i++)
            {
                // Each entry is four upper-case hex pairs separated by single spaces, with no
                // trailing space, for example "0A 1B 2C 3D".
                arrayBlockValues[i] = "";
                arrayBlockValues[i] += ConvertHexByteToString(readMultipleBlockAnswer[j]).ToUpper();
                arrayBlockValues[i] += " ";
                arrayBlockValues[i] += ConvertHexByteToString(readMultipleBlockAnswer[j + 1]).ToUpper();
                arrayBlockValues[i] += " ";
                arrayBlockValues[i] += ConvertHexByteToString(readMultipleBlockAnswer[j + 2]).ToUpper();
                arrayBlockValues[i] += " ";
                arrayBlockValues[i] += ConvertHexByteToString(readMultipleBlockAnswer[j + 3]).ToUpper();
                j += 4;
            }
            return arrayBlockValues;
        }

        /************************ END UI METHOD **************************/
        #endregion

        #region Static Functions

        public static string ByteArrayToHexString(byte[] bytes)
        {
            // A null array returns an empty string instead of throwing; otherwise the format
            // matches ConvertHexByteArrayTostring, trailing space included.
            if (bytes == null)
            {
                return string.Empty;
            }

            return bytes.Aggregate("", (current, t) => current + (t.ToString("X2") + " "));
        }

        /// <summary>
        /// After stripping, an even character count is required. Each pair is parsed as "X0" plus
        /// "0Y" in base 16, so "1A" gives 16 + 10 = 26. Convert.ToInt32 also accepts lower-case
        /// digits.
        /// </summary>
        public static byte[] HexStringToByteArray(string s)
        {
            s = s.Replace(" ", "").Replace("-", "").Replace(Environment.NewLine, "");
            var numberChars = s.Length;
            if (numberChars % 2 == 1)
            {
                throw new ArgumentException("Hex string must have even number of characters");
            }
            var bytes = new byte[numberChars / 2];
            for (var i = 0; i < numberChars; i += 2)
            {
                ushort first, second;
                try
                {
                    first = (ushort)Convert.ToInt32((s[i] + "0"), 16);
                    second = (ushort)Convert.ToInt32(("0" + s[i + 1]), 16);
                }
                catch (Exception)
                {
                    // A pair that fails to parse is skipped, so its byte stays 0 and no exception
                    // is thrown.
                    continue;
                }
                bytes[i / 2] = (byte)(first + second);
            }
            return bytes;
        }
        #endregion
    }
}
