/*
 * Builds and parses the 26-byte read command with CI field ManufacturerSpecyfic_0xB0. Bytes 0 to 9
 * are the header, bytes 10, 11 and 17 to 25 hold AesVerify check bytes, byte 12 holds the command
 * code, and bytes 14 to 16 hold the event flags, which are used only for StoredEvents. After
 * decryption, VerifyDecryption checks the AesVerify bytes to detect a wrong key.
 */
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Communication.Protocols.Wmbus.Data;
using Apt.Utils.Conversion;
using AT.Prototypes;
using System;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Commands.Bases
{
	public class ReadCommandBase : CommandBase
	{
		#region Public Properties

		public ReadCommandsCodes Code { get; private set; }

		public ReadEventsFlags? ReadEventsFlags { get; private set; }

		#endregion

		#region Construction

		public ReadCommandBase(CryptoEngineBase cryptoEngine, byte[] cryptographicKey, Address address, byte acc, ReadCommandsCodes code, ReadEventsFlags? readEventsFlags)
			: base(cryptoEngine, cryptographicKey, address, acc, CiFieldTypes.ManufacturerSpecyfic_0xB0)
		{
			if (address == null)
				throw new ArgumentNullException(nameof(address));

			this.Code = code;
			this.ReadEventsFlags = readEventsFlags;
		}

		/// <summary>
		/// Code and ReadEventsFlags keep their defaults until OnDecodeDecryptedData runs.
		/// </summary>
		public ReadCommandBase(CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
			: base(cryptoEngine, cryptographicKey, CiFieldTypes.ManufacturerSpecyfic_0xB0)
		{
		}

		#endregion

		#region Protected & Private Methods

		protected override void OnDecodeDecryptedData(byte[] encodedData)
		{
			if (encodedData.Length < 26)
				throw new ArgumentOutOfRangeException(nameof(encodedData));

			// Only the high nibble of byte 12 is kept, so low bits sent with the code are dropped.
			this.Code = (ReadCommandsCodes)(encodedData[12] & 0xF0);

			// For other codes, ReadEventsFlags is not touched and keeps its earlier value, which
			// is null on a fresh instance.
			if (this.Code == ReadCommandsCodes.StoredEvents)
				this.ReadEventsFlags = (Data.ReadEventsFlags)BitConverterExtension.ToInt32(encodedData, 14, 3, true);
		}

		protected override byte[] OnEncodeWithoutEncryption()
		{
			var result = new byte[26];

			result[0] = (byte)this.CiField;
			result[1] = this.Acc;

			// The address is encoded on every call so bytes 2 to 9 match its current state, and an
			// encoding error is rethrown instead of copying EncodedData.
			this.Address.Encode();

			if (this.Address.HasError)
				throw this.Address.Exception;

			Array.Copy(this.Address.EncodedData, 0, result, 2, this.Address.EncodedDataLength);

			result[10] = AesVerify;
			result[11] = AesVerify;
			result[12] = (byte)this.Code;

			if (this.Code == ReadCommandsCodes.StoredEvents)
				BitConverterExtension.GetBytes((int)this.ReadEventsFlags.GetValueOrDefault(), 3, true, result, 14);

			// Byte 13 stays zero, and the nine bytes 17 to 25 are padded with AesVerify for
			// VerifyDecryption to check.
			result.Fill(17, 9, AesVerify);

			return result;
		}

		protected override void VerifyDecryption(byte[] decryptedData)
		{
			if (decryptedData[10] != AesVerify || decryptedData[11] != AesVerify)
				throw ExceptionFactory.CreateInvalidEncryptionKeyException();

			for (var i = 17; i < 26; i++)
				if (decryptedData[i] != AesVerify)
					throw ExceptionFactory.CreateInvalidEncryptionKeyException();
		}

		#endregion
	}
}
