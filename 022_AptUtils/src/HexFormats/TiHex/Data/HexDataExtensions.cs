/*
 * Reads and writes fixed-size UTF-8 text fields, padded with zeros, in a TiHex memory image
 * through GetBytes and WriteBytes.
 */
namespace Apt.Utils.HexFormats.TiHex.Data
{
	using System;
	using System.Text;

	public static class HexDataExtensions
	{
		#region Class methods

		#region Public methods

		#region UTF8

		public static string GetUTF8String(this HexData hexData, uint address, int dataLength)
		{
			if (hexData == null)
				throw new ArgumentNullException("hexData");

			// Unwritten bytes come back as FillByte, so they end the text only when FillByte is 0.
			var stringValue = hexData.GetBytes(address, dataLength);
			int lenght;

			//W kodowaniu UTF8 nie występuje bajt o wartości 0. To co widzimy jako tekst na ekranie i tak jest konkretną konwersją pomiędzy bajtami a tekstem.
			for (lenght = 0; lenght < dataLength; lenght++)
			{
				if (stringValue[lenght] == 0)
					break;
			}

			return lenght == 0 ? string.Empty : Encoding.UTF8.GetString(stringValue, 0, lenght);
		}

		public static void SetUTF8String(this HexData hexData, string value, uint address, int dataLength)
		{
			if (hexData == null)
				throw new ArgumentNullException("hexData");

			if (value == null)
				throw new ArgumentNullException("value");

			if (value.Length > dataLength)
			{
				throw new ArgumentOutOfRangeException("value", string.Format("value can't be longer than {0}", dataLength));
			}

			// The character check above can pass while the encoded form is still too long, since a
			// non-ASCII character takes 2 to 4 bytes.
			var stringValue = Encoding.UTF8.GetBytes(value);
			if (stringValue.Length > dataLength)
			{
				throw new ArgumentOutOfRangeException("value", string.Format("value can't be longer than {0}", dataLength));
			}

			// Shorter text is padded with zeros so the whole field is overwritten: "ab" into 4
			// bytes writes 61 62 00 00.
			if (stringValue.Length < dataLength)
			{
				var tmp = new byte[dataLength];
				Array.Copy(stringValue, 0, tmp, 0, stringValue.Length);
				stringValue = tmp;
			}

			hexData.WriteBytes(address, stringValue);

		}
		#endregion
		#endregion
		#endregion
	}
}
