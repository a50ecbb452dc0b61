using System;
using AT.Communication.Exceptions;
using AT.Communication.Protocols.Wmbus.ApplicationData.Headers;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Prototypes;

namespace AT.Communication.Protocols.Wmbus.Oms.ApplicationData
{
	/// <summary>
	/// Class representing a short header application data.
	/// </summary>
	public class ShortHeaderApplicationData : AT.Communication.Protocols.Wmbus.ApplicationData.ShortHeaderApplicationData
	{
		/// <summary>
		/// The DataLinkLayer header.
		/// </summary>
		protected internal Header DataLinkLayerHeader;

		/// <summary>
		/// The crypto engine.
		/// </summary>
		protected CryptoEngineBase CryptoEngine;

		/// <summary>
		/// Initializes a new instance of the <see cref="ShortHeaderApplicationData" /> class.
		/// </summary>
		/// <param name="header">The header.</param>
		/// <param name="ciField">The control information field.</param>
		/// <param name="dataBlocks">The application data.</param>
		/// <param name="cryptoEngine">The crypto engine.</param>
		/// <param name="cryptographicKey">Cryptographic key.</param>
		public ShortHeaderApplicationData(Header header, CiFieldTypes ciField, DataBlock[] dataBlocks, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
		{
			// DataLinkLayerHeader is set before Decode, because the AesCbcVZmienny vector takes
			// its manufacturer, address, Sw and Hw from it.
			DataLinkLayerHeader = header;
			CiField = ciField;
			AesKey = cryptographicKey;
			CryptoEngine = cryptoEngine;

			Decode(dataBlocks);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ShortHeaderApplicationData" /> class.
		/// </summary>
		/// <param name="ciField">The control information field.</param>
		/// <param name="accessNumber">The access number.</param>
		/// <param name="status">The status.</param>
		/// <param name="configuration">The configuration.</param>
		/// <param name="parameters">The application parameters.</param>
		/// <param name="cryptoEngine">The crypto engine.</param>
		/// <param name="cryptographicKey">Cryptographic key.</param>
		public ShortHeaderApplicationData(CiFieldTypes ciField, byte accessNumber, byte status, ConfigurationField configuration, ParametersCollection parameters, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
			: base(ciField, accessNumber, status, configuration, parameters)
		{
			// This constructor leaves DataLinkLayerHeader unassigned. It must be set before
			// encoding in AesCbcVZmienny mode, since the vector is built from it.
			AesKey = cryptographicKey;
			CryptoEngine = cryptoEngine;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ShortHeaderApplicationData" /> class.
		/// </summary>
		protected ShortHeaderApplicationData()
		{ }

		/// <summary>
		/// Gets or sets the AES key.
		/// </summary>
		/// <value>The AES key.</value>
		public byte[] AesKey { get; set; }

		/// <summary>
		/// Called when encoded data is decoded.
		/// </summary>
		/// <param name="encodedData">The encoded data.</param>
		/// <exception cref="System.ArgumentNullException"></exception>
		/// <exception cref="AtException">The error code should be processed before it's raised.
		/// or
		/// The error code should be processed before it's raised.</exception>
		protected override void OnDecode(byte[] encodedData)
		{
			if (encodedData == null) throw new ArgumentNullException();
			// The payload starts right after the short header length plus one byte; decoding and
			// encoding both use this offset.
			var minHeaderSize = Header.Lenght + 1;

			if (Header.Configuration.EncryptionMode == EncryptionModes.AesCbcIv || Header.Configuration.EncryptionMode == EncryptionModes.AesCbcVZmienny)
			{
				if (AesKey == null)
					throw new AtException(AtErrorCodes.NoEncryptionKey);

				var vector = Oms.ApplicationData.Crypto.CreateEncryptionInitVector(Header, DataLinkLayerHeader);
				// Decrypt returns an array two bytes shorter, with the two-byte prefix removed.
				this.EncodedData = Oms.ApplicationData.Crypto.Decrypt(Header.Configuration.EncryptionMode, encodedData, minHeaderSize, Header.Configuration.NumberOfEncryptedBlocks, 16, CryptoEngine, vector, AesKey);
			}

			// The payload is decoded only when bytes remain after that offset.
			if (EncodedData.Length > minHeaderSize) DecodeData(this.EncodedData, minHeaderSize, this.EncodedData.Length - minHeaderSize);
		}

		/// <summary>
		/// Called when object is being encoded to byte array.
		/// </summary>
		/// <exception cref="AtException">The error code should be processed before it's raised.
		/// or
		/// The error code should be processed before it's raised.</exception>
		protected override byte[] OnEncode()
		{
			// Header and payload are encoded in plain form first. Encryption then replaces only
			// the part from minHeaderSize on.
			var data = this.EncodeHeader();
			this.EncodeAndAppendData(ref data);

			var minHeaderSize = Header.Lenght + 1;

			var encMode = Header.Configuration.EncryptionMode;
			if (encMode == EncryptionModes.AesCbcIv || encMode == EncryptionModes.AesCbcVZmienny)
			{
				if (AesKey == null)
					throw new AtException(AtErrorCodes.NoEncryptionKey);

				var vector = Oms.ApplicationData.Crypto.CreateEncryptionInitVector(Header, DataLinkLayerHeader);
				// A block count of zero makes Encrypt cover the whole payload, padded to 16 bytes.
				// Otherwise it covers that many 16-byte blocks, counting the two prefix bytes.
				data = Oms.ApplicationData.Crypto.Encrypt(Header.Configuration.EncryptionMode, data, minHeaderSize, Header.Configuration.NumberOfEncryptedBlocks * 16, CryptoEngine, vector, AesKey);
			}

			return data;
		}
	}
}
