using System;
using AT.Communication.Protocols.Wmbus.ApplicationData.Headers;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using Apt.Utils.Conversion;
using AT.Prototypes;

namespace AT.Communication.Protocols.Wmbus.Oms.ApplicationData
{
	/// <summary>
	/// Class representing crypto.
	/// </summary>
	public static class Crypto
	{
		/// <summary>
		/// Encrypts the specified encryption mode.
		/// </summary>
		/// <param name="encryptionMode">The encryption mode.</param>
		/// <param name="data">The data.</param>
		/// <param name="startIndex">The start index.</param>
		/// <param name="size">The size.</param>
		/// <param name="cryptoEngine">The crypto engine.</param>
		/// <param name="aesInitVector">The aes init vector.</param>
		/// <param name="aesKey">The aes key.</param>
		/// <returns>Data.</returns>
		/// <exception cref="System.ArgumentNullException">data
		/// or
		/// cryptoEngine
		/// or
		/// aesInitVector
		/// or
		/// aesKey</exception>
		/// <exception cref="System.ArgumentOutOfRangeException">
		/// startIndex;startIndex can't be less than zero
		/// or
		/// count;count can't be less than zero
		/// </exception>
		public static byte[] Encrypt(EncryptionModes encryptionMode, byte[] data, int startIndex, int size, CryptoEngineBase cryptoEngine, byte[] aesInitVector, byte[] aesKey)
		{
			// Encrypt puts two 0x2F bytes in front of the payload and pads with 0x2F up to a
			// 16-byte boundary. It encrypts that block and puts it back between the plain bytes
			// before startIndex and any plain tail.
			int count;
			int endIndex;

			if (data == null) throw new ArgumentNullException("data");
			if (cryptoEngine == null) throw new ArgumentNullException("cryptoEngine");
			if (aesInitVector == null) throw new ArgumentNullException("aesInitVector");
			if (aesKey == null) throw new ArgumentNullException("aesKey");
			if (startIndex < 0) throw new ArgumentOutOfRangeException("startIndex", "startIndex can't be less than zero");
			if (size < 0) throw new ArgumentOutOfRangeException("size", "count can't be less than zero");

			// A size of zero, or one that reaches past the data, means everything after startIndex
			// is encrypted. Example: length 30 and startIndex 13 give count 17, size 19 padded to
			// 32, and endIndex 45.
			if (size == 0 || (size >= data.Length - startIndex + 2))
			{
				count = data.Length - startIndex;
				size = count + 2;
				// Rounds up to the next multiple of 16 and adds nothing when already aligned: 19
				// becomes 32, and 32 stays 32.
				size += (16 - (size % 16)) % 16;
				endIndex = (startIndex + size);
			}
			else
			{
				// Here size is the encrypted length including the two prefix bytes, so the result
				// is always data.Length plus 2. Example: length 50, startIndex 13 and size 32 give
				// count 30 and endIndex 52.
				count = size - 2;
				endIndex = (startIndex + (data.Length - startIndex) + 2);
			}

			var output = new byte[size];
			// Decrypt drops these two leading bytes after decrypting, so the two methods must stay
			// in step.
			output[0] = 0x2F;
			output[1] = 0x2F;

			Array.Copy(data, startIndex, output, 2, count);
			for (int i = count + 2; i < output.Length; i++) output[i] = 0x2F;

			output = cryptoEngine.Encrypt(output, aesKey, aesInitVector);

			var allOutput = new byte[endIndex];
			Array.Copy(data, 0, allOutput, 0, startIndex);
			Array.Copy(output, 0, allOutput, startIndex, output.Length);
			// Bytes after the encrypted region are copied unencrypted. With size 32 above, the
			// last 7 data bytes land at 45 to 51.
			if ((startIndex + output.Length) < endIndex)
				Array.Copy(data, startIndex + count, allOutput, startIndex + output.Length, data.Length - count - startIndex);

			return allOutput;
		}

		/// <summary>
		/// Decrypts the specified encryption type.
		/// </summary>
		/// <param name="encryptionType">Type of the encryption.</param>
		/// <param name="data">The data.</param>
		/// <param name="startIndex">The start index.</param>
		/// <param name="numberOfBlocks">The number of blocks.</param>
		/// <param name="blockSize">Size of the block.</param>
		/// <param name="cryptoEngine">The crypto engine.</param>
		/// <param name="aesInitVector">The aes init vector.</param>
		/// <param name="aesKey">The aes key.</param>
		/// <returns>Double border byte array.</returns>
		/// <exception cref="System.ArgumentNullException">data
		/// or
		/// cryptoEngine
		/// or
		/// aesInitVector
		/// or
		/// aesKey</exception>
		/// <exception cref="System.ArgumentOutOfRangeException"></exception>
		/// <exception cref="System.ArgumentException"></exception>
		public static byte[] Decrypt(EncryptionModes encryptionType, byte[] data, int startIndex, int numberOfBlocks, int blockSize, CryptoEngineBase cryptoEngine, byte[] aesInitVector, byte[] aesKey)
		{
			if (data == null) throw new ArgumentNullException("data");
			if (cryptoEngine == null) throw new ArgumentNullException("cryptoEngine");
			if (aesInitVector == null) throw new ArgumentNullException("aesInitVector");
			if (aesKey == null) throw new ArgumentNullException("aesKey");
			if (startIndex < 0) throw new ArgumentOutOfRangeException("startIndex", "startIndex can't be less than zero");
			if (numberOfBlocks < 0) throw new ArgumentOutOfRangeException("numberOfBlocks", "count can't be less than zero");
			if (blockSize < 1) throw new ArgumentOutOfRangeException("blockSize", "count can't be less than one");

			// Zero blocks returns the same array unchanged, with no prefix bytes removed.
			if (numberOfBlocks == 0) return data;
			if (numberOfBlocks * blockSize > data.Length - startIndex)
				throw new ArgumentException("array was not long enough", "data");

			var output = data.GetSubArray(startIndex, numberOfBlocks * blockSize);
			output = cryptoEngine.Decrypt(output, aesKey, aesInitVector);
			// The result is two bytes shorter because the two leading plaintext bytes are dropped.
			// Example: length 45, startIndex 13 and two blocks give 43 bytes.
			var allOutput = new byte[data.Length - 2];
			Array.Copy(data, allOutput, startIndex);
			Array.Copy(output, 2, allOutput, startIndex, numberOfBlocks * blockSize - 2);
			Array.Copy(data, startIndex + numberOfBlocks * blockSize, allOutput, startIndex + numberOfBlocks * blockSize - 2, data.Length - startIndex - numberOfBlocks * blockSize);
			return allOutput;
		}

		/// <summary>
		/// Creates the encryption initialize vector.
		/// </summary>
		/// <param name="header">The header.</param>
		/// <returns>Byte array.</returns>
		public static byte[] CreateEncryptionInitVector(LongHeader header)
		{
			switch (header.Configuration.EncryptionMode)
			{
				// These modes get a fresh 16-byte array with every byte zero.
				case EncryptionModes.DesCbc:
				case EncryptionModes.AesCbcIv:
					return new byte[16];

				// Layout: bytes 0-1 manufacturer, 2-5 identification number, 6 Sw, 7 meter type,
				// and 8-15 the access number repeated.
				case EncryptionModes.AesCbcVZmienny:
					var vector = new byte[16];
					var mField = MField.GetBytes(header.Manufacturer);
					vector[0] = mField[0];
					vector[1] = mField[1];
					vector[2] = header.IdentyficationNumber[0];
					vector[3] = header.IdentyficationNumber[1];
					vector[4] = header.IdentyficationNumber[2];
					vector[5] = header.IdentyficationNumber[3];
					vector[6] = header.Sw;
					vector[7] = (byte)header.MeterType;
					for (int i = 8; i < 16; i++) vector[i] = header.AccessNumber;
					return vector;

				// Other modes yield null; the callers shown here ask only for AesCbcIv and
				// AesCbcVZmienny.
				default:
					return null;
			}
		}

		/// <summary>
		/// Creates the encryption initialize vector.
		/// </summary>
		/// <param name="header">The header.</param>
		/// <param name="dataLinkLayerHeader">The data link layer header.</param>
		/// <returns>Byte array.</returns>
		public static byte[] CreateEncryptionInitVector(ShortHeader header, Header dataLinkLayerHeader)
		{
			switch (header.Configuration.EncryptionMode)
			{
				case EncryptionModes.DesCbc:
				case EncryptionModes.AesCbcIv:
					return new byte[16];

				// Same layout as the long-header form, but the fields come from the data link
				// layer header, and byte 7 is Hw rather than the meter type.
				case EncryptionModes.AesCbcVZmienny:
					var vector = new byte[16];
					var mField = MField.GetBytes(dataLinkLayerHeader.MField);
					vector[0] = mField[0];
					vector[1] = mField[1];
					vector[2] = dataLinkLayerHeader.AField[0];
					vector[3] = dataLinkLayerHeader.AField[1];
					vector[4] = dataLinkLayerHeader.AField[2];
					vector[5] = dataLinkLayerHeader.AField[3];
					vector[6] = dataLinkLayerHeader.Sw;
					vector[7] = dataLinkLayerHeader.Hw;
					for (int i = 8; i < 16; i++) vector[i] = header.AccessNumber;
					return vector;

				default:
					return null;
			}
		}
	}
}
