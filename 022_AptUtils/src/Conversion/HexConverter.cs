/*
 * Parses text made of digit groups into bytes. Each character is looked up in HexCharToInt32 and
 * accumulated as partialValue * fromBase + digit. A group is emitted as a byte when a separator or
 * prefix starts, or at the end of the text. Without a separator, a byte is emitted after each
 * character at an odd string position instead. Any failure, such as an unknown character or a
 * prefix or separator cut short, is rethrown as ArgumentException.
 */
using System;
using System.Collections.Generic;

namespace Apt.Utils.Conversion
{
	public class HexConverter
	{
		/// <summary>
		/// The short overloads use a single space as separator, no prefix and base 16.
		/// </summary>
		public static byte[] GetBytes(string @string, int charIndex)
		{
			return GetBytes(@string, charIndex, " ", string.Empty, 16);
		}

		public static byte[] GetBytes(string @string)
		{
			return GetBytes(@string, 0);
		}

		public static byte[] GetBytes(string @string, int charIndex, string separator)
		{
			return GetBytes(@string, charIndex, separator, string.Empty, 16);
		}

		public static byte[] GetBytes(string hexString, string separator, string prefix)
		{
			return GetBytes(hexString, 0, separator, prefix, 16);
		}

	    public static byte[] GetBytes(string @string, int charIndex, string separator, string prefix, int fromBase)
	    {
			if (@string == null)
			{
				throw new ArgumentNullException("string");
			}
			var useSeparator = (separator != null) && (separator.Length > 0);
			var usePrefix = !string.IsNullOrEmpty(prefix);

			try
			{
				var charIterator = charIndex;
				// Only an initial capacity estimate; the list grows as needed.
				var list = new List<byte>(@string.Length / (2 + (useSeparator ? separator.Length : 0)));
				int? partialValue = null;
				for (; charIterator < @string.Length; charIterator++)
				{
					var character = @string[charIterator];
					if (usePrefix && (character == prefix[0]))
					{
						if (partialValue != null)
						{
							list.Add((byte)(partialValue.Value));
							partialValue = null;
						}

						// The rest of a multi-character prefix must follow exactly. A mismatch, or
						// running past the end of the text, throws and ends as the
						// ArgumentException.
						for (int i = 1; i < prefix.Length; i++)
						{
							if (prefix[i] == @string[charIterator + 1])
							{
								charIterator++;
							}
							else
							{
								throw new Exception();
							}
						}
					}
					else
					{
						if (useSeparator)
						{
							if (character == separator[0])
							{
								if (partialValue != null)
								{
									list.Add((byte)(partialValue.Value));
									partialValue = null;
								}

								for (int i = 1; i < separator.Length; i++)
								{
									if (separator[i] == @string[charIterator + 1])
									{
										charIterator++;
									}
									else
									{
										throw new Exception();
									}
								}
							}
							else if (partialValue != null)
							{
								partialValue = (partialValue * fromBase) + HexCharToInt32[character];
							}
							else
							{
								partialValue = (HexCharToInt32[character]);
							}
						}
						else
						{
							if (partialValue != null)
							{
								partialValue = (partialValue * fromBase) + HexCharToInt32[character];
							}
							else
							{
								partialValue = (HexCharToInt32[character]);
							}

							// Pairing is by absolute position in the string, not relative to
							// charIndex. "A1B2" from 0 gives 0xA1, 0xB2, while starting at an odd
							// charIndex emits the first character on its own.
							if (charIterator % 2 == 1)
							{
								list.Add((byte)partialValue.Value);
								partialValue = null;
							}
						}
					}
				}

				if (partialValue != null)
				{
					// The cast keeps only the low eight bits, so the group "1FF" in separated text
					// yields 0xFF.
					list.Add((byte)(partialValue.Value)); 
				}

				return list.ToArray();
			}
			catch (Exception)
			{
				throw new ArgumentException("Niewłaściwy format ciągu wejściowego");
			}
	    }

		#region Fields

		private static readonly Dictionary<char, int> HexCharToInt32 = new Dictionary<char, int>
		{
		    { '0', 0x0 },
		    { '1', 0x1 },
		    { '2', 0x2 },
		    { '3', 0x3 },
		    { '4', 0x4 },
		    { '5', 0x5 },
		    { '6', 0x6 },
		    { '7', 0x7 },
		    { '8', 0x8 },
		    { '9', 0x9 },
		    { 'A', 0xa },
		    { 'B', 0xb },
		    { 'C', 0xc },
		    { 'D', 0xd },
		    { 'E', 0xe },
		    { 'F', 0xf },
		    { 'a', 0xa },
		    { 'b', 0xb },
		    { 'c', 0xc },
		    { 'd', 0xd },
		    { 'e', 0xe },
		    { 'f', 0xf },
		};

		#endregion Fields
	}
}
