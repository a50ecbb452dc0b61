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
	/// Class representing a long-header application data.
	/// </summary>
	public class LongHeaderApplicationData : AT.Communication.Protocols.Wmbus.ApplicationData.LongHeaderApplicationData
	{
		/// <summary>
		/// The crypto engine.
		/// </summary>
		protected CryptoEngineBase Engine;

		/// <summary>
		/// Initializes a new instance of the <see cref="LongHeaderApplicationData" /> class.
		/// </summary>
		/// <param name="ciField">The control information field.</param>
		/// <param name="dataBlocks">The application data.</param>
		/// <param name="cryptoEngine">The crypto engine.</param>
		/// <param name="cryptographicKey">Cryptographic key.</param>
		public LongHeaderApplicationData(CiFieldTypes ciField, DataBlock[] dataBlocks, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
		{
			// AesKey and Engine must be set before Decode, because OnDecode decrypts with them
			// during that call.
			CiField = ciField;
			AesKey = cryptographicKey;
			Engine = cryptoEngine;

			Decode(dataBlocks);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LongHeaderApplicationData" /> class.
		/// </summary>
		/// <param name="ciField">The control information field.</param>
		/// <param name="aField">The adress-field.</param>
		/// <param name="hw">The hardware version number.</param>
		/// <param name="sw">The software version number.</param>
		/// <param name="mField">The manufacturer.</param>
		/// <param name="acc">The access number.</param>
		/// <param name="sts">The status.</param>
		/// <param name="configuration">The configuration.</param>
		/// <param name="parameters">The application parameters.</param>
		/// <param name="cryptoEngine">The crypto engine.</param>
		/// <param name="cryptographicKey">The cryptographic key.</param>
		public LongHeaderApplicationData(CiFieldTypes ciField, byte[] aField, Byte hw, byte sw, string mField, Byte acc, Byte sts, ConfigurationField configuration, ParametersCollection parameters, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
			: base(ciField, aField, hw, sw, mField, acc, sts, configuration, parameters)
		{
			AesKey = cryptographicKey;
			Engine = cryptoEngine;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LongHeaderApplicationData" /> class.
		/// </summary>
		protected LongHeaderApplicationData()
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
			// Only AesCbcIv and AesCbcVZmienny are decrypted. Any other mode, including DesCbc,
			// leaves EncodedData as it stands.
			var encMode = Header.Configuration.EncryptionMode;

			if (encMode == EncryptionModes.AesCbcIv || encMode == EncryptionModes.AesCbcVZmienny)
			{
				if (AesKey == null)
					throw new AtException(AtErrorCodes.NoEncryptionKey);

				var vector = Oms.ApplicationData.Crypto.CreateEncryptionInitVector(Header);
				// The encrypted part starts at offset 13, after the long header. Decrypt returns
				// an array two bytes shorter, with the two-byte prefix removed.
				EncodedData = Oms.ApplicationData.Crypto.Decrypt(Header.Configuration.EncryptionMode, encodedData, 13, Header.Configuration.NumberOfEncryptedBlocks, 16, Engine, vector, AesKey);
			}

			// The payload is decoded only when bytes remain after the first 13.
			if (EncodedData.Length > 13) DecodeData(EncodedData, 13, EncodedData.Length - 13);
		}

		/// <summary>
		/// Called when object is being encoded to byte array.
		/// </summary>
		/// <exception cref="AtException">The error code should be processed before it's raised.
		/// or
		/// The error code should be processed before it's raised.</exception>
		protected override byte[] OnEncode()
		{
			// Header and payload are built in plain form first. Encryption then covers only bytes
			// from offset 13 on, so the header stays readable.
			var data = this.EncodeHeader();
			this.EncodeAndAppendData(ref data);

			var encMode = Header.Configuration.EncryptionMode;
			if (encMode == EncryptionModes.AesCbcIv || encMode == EncryptionModes.AesCbcVZmienny)
			{
				if (AesKey == null)
					throw new AtException(AtErrorCodes.NoEncryptionKey);

				var vector = Oms.ApplicationData.Crypto.CreateEncryptionInitVector(Header);
				// A block count of zero makes Encrypt cover the whole payload, padded to 16 bytes.
				// Otherwise it encrypts that many 16-byte blocks, counting the two prefix bytes.
				data = Oms.ApplicationData.Crypto.Encrypt(Header.Configuration.EncryptionMode, data, 13, Header.Configuration.NumberOfEncryptedBlocks * 16, Engine, vector, AesKey);
			}

			return data;
		}
	}
}
