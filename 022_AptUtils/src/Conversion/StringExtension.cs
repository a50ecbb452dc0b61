/*
 * Converts between strings and byte arrays: fixed-width number parsing, one-char-per-byte strings,
 * and decoding through an Encoding that stops at a terminator byte.
 */
using System;
using System.Globalization;
using System.Text;

namespace Apt.Utils.Conversion
{
	public static class StringExtension
	{
		#region Methods

		public static byte[] ParseBytes(this string byteString, NumberStyles style = NumberStyles.HexNumber, int numberLength = 2)
		{
			if (byteString == null)
			{
				throw new ArgumentNullException("byteString");
			}

			if (numberLength == 0)
			{
				throw new ArgumentException("can't be zero", "numberLength");
			}

			// Integer division drops a trailing partial group: "0A1B2" with the defaults yields
			// 0x0A and 0x1B.
			var bytes = new byte[byteString.Length / numberLength];
			for (var i = 0; i < bytes.Length; i++)
			{
				bytes[i] = byte.Parse(byteString.Substring(i * numberLength, numberLength), style);
			}

			return bytes;
		}

		public static string GetCharString(this byte[] array, int startIndex, int size)
		{
			if (array == null)
			{
				throw new ArgumentNullException("array");
			}

			// startIndex and size are each checked against the array length, not their sum; the
			// slice itself comes from GetSubArray.
			if (startIndex > array.Length)
			{
				throw new ArgumentException("startIndex");
			}

			if (size > array.Length)
			{
				throw new ArgumentException("size");
			}

			var bytes = array.GetSubArray(startIndex, size);
			var stringBuilder = new StringBuilder();
			foreach (var sign in bytes)
			{
				// Each byte becomes the char with the same code, 0 to 255, with no encoding
				// applied.
				stringBuilder.Append((char)sign);
			}

			return stringBuilder.ToString();
		}

		public static string GetCharStringStopByte(this byte[] array, int startIndex, int size, byte stopByte)
		{
			if (array == null)
			{
				throw new ArgumentNullException("array");
			}

			if (startIndex > array.Length)
			{
				throw new ArgumentException("startIndex");
			}

			if (size > array.Length)
			{
				throw new ArgumentException("size");
			}

			var bytes = array.GetSubArray(startIndex, size);
			// The stop byte and everything after it in the slice are dropped; without a stop byte,
			// the whole slice is kept.
			var index = Array.IndexOf(bytes, stopByte);
			var stringBuilder = new StringBuilder();
			if (index != -1)
			{
				bytes = bytes.GetSubArray(0, index);
			}

			foreach (var sign in bytes)
			{
				stringBuilder.Append((char)sign);
			}

			return stringBuilder.ToString();
		}

		public static string GetString(this Encoding encoding, byte[] array, byte stopByte)
		{
			if (encoding == null)
			{
				throw new ArgumentNullException("encoding");
			}

			if (array == null)
			{
				throw new ArgumentNullException("array");
			}

			if (array.Length == 0)
			{
				return string.Empty;
			}

			// Decoding ends before the first stop byte, such as a zero terminator, or at the end
			// of the array when none is present.
			var index = Array.IndexOf(array, stopByte);

			return encoding.GetString(array, 0, index != -1 ? index : array.Length);
		}

		public static string GetString(this Encoding encoding, byte[] array, byte stopByte, int startIndex, int size)
		{
			if (encoding == null)
			{
				throw new ArgumentNullException("encoding");
			}

			if (array == null)
			{
				throw new ArgumentNullException("array");
			}

			if (startIndex > array.Length)
			{
				throw new ArgumentException("startIndex");
			}

			if (size > array.Length)
			{
				throw new ArgumentException("size");
			}

			// The empty-array shortcut comes after the range checks, and the stop byte is searched
			// for only within the slice.
			if (array.Length == 0)
			{
				return string.Empty;
			}

			var bytes = array.GetSubArray(startIndex, size);
			var index = Array.IndexOf(bytes, stopByte);
			if (index != -1)
			{
				return encoding.GetString(bytes, 0, index);
			}

			return encoding.GetString(bytes, 0, bytes.Length);
		}

		#endregion Methods
	}
}
