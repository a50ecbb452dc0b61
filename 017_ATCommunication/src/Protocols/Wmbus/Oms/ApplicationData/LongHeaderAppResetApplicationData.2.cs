using System;
using AT.Communication.Protocols.EncodedData;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Prototypes;

namespace AT.Communication.Protocols.Wmbus.Oms.ApplicationData
{
	/// <summary>
	/// Class representing a long-header application reset application data
	/// </summary>
	public class LongHeaderAppResetApplicationData : LongHeaderApplicationData
	{
		/// <summary>
		/// The crypto engine.
		/// </summary>
		protected CryptoEngineBase CryptoEngine;

		/// <summary>
		/// Initializes a new instance of the <see cref="LongHeaderAppResetApplicationData" /> class.
		/// </summary>
		/// <param name="ciField">The control information field.</param>
		/// <param name="applicationData">The application data.</param>
		/// <param name="cryptoEngine">The crypto engine.</param>
		/// <param name="cryptographicKey">Cryptographic key.</param>
		public LongHeaderAppResetApplicationData(CiFieldTypes ciField, byte[] applicationData, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
		{
			// AesKey and both engine fields are set before decoding. The inherited OnDecode
			// decrypts with AesKey and the base Engine field during that call.
			CiField = ciField;
			AesKey = cryptographicKey;
			CryptoEngine = cryptoEngine;
			Engine = cryptoEngine;

			((EncodedDataBase)this).Decode(applicationData);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LongHeaderAppResetApplicationData" /> class.
		/// </summary>
		/// <param name="ciField">The control information field.</param>
		/// <param name="aField">The adress-field.</param>
		/// <param name="hw">The hardware version number.</param>
		/// <param name="sw">The software version number.</param>
		/// <param name="mField">The manufacturer.</param>
		/// <param name="acc">The access number.</param>
		/// <param name="sts">The status.</param>
		/// <param name="configuration">The configuration.</param>
		/// <param name="applicationSelect">The application select.</param>
		/// <param name="subCode">The sub code.</param>
		/// <param name="cryptoEngine">The crypto engine.</param>
		/// <param name="cryptographicKey">The cryptographic key.</param>
		public LongHeaderAppResetApplicationData(CiFieldTypes ciField, byte[] aField, Byte hw, byte sw, string mField, Byte acc, Byte sts, ConfigurationField configuration, ApplicationSelect applicationSelect, byte subCode, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
			: base(ciField, aField, hw, sw, mField, acc, sts, configuration, null, cryptoEngine, cryptographicKey)
		{
			// The base receives null parameters. The payload this type adds is the single
			// select/sub-code byte written ahead of the base data.
			ApplicationSelect = applicationSelect;
			SubCode = subCode;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LongHeaderAppResetApplicationData" /> class.
		/// </summary>
		/// <param name="ciField">The control information field.</param>
		/// <param name="aField">The adress-field.</param>
		/// <param name="hw">The hardware version number.</param>
		/// <param name="sw">The software version number.</param>
		/// <param name="mField">The manufacturer.</param>
		/// <param name="acc">The access number.</param>
		/// <param name="sts">The status.</param>
		/// <param name="configuration">The configuration.</param>
		/// <param name="applicationSelectWithSubCode">The application select with sub code.</param>
		/// <param name="cryptoEngine">The crypto engine.</param>
		/// <param name="cryptographicKey">The cryptographic key.</param>
		public LongHeaderAppResetApplicationData(CiFieldTypes ciField, byte[] aField, byte hw, byte sw, string mField, byte acc, byte sts, ConfigurationField configuration, byte applicationSelectWithSubCode, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
			: this(ciField, aField, hw, sw, mField, acc, sts, configuration, (ApplicationSelect)((applicationSelectWithSubCode & 0xF0) >> 4), (byte)(applicationSelectWithSubCode & 0x0F), cryptoEngine, cryptographicKey)
		{
			// The chained constructor has already split the byte: high nibble to
			// ApplicationSelect, low nibble to SubCode, so 0x35 gives 3 and 5. CryptoEngine is set
			// only here and in the decoding constructor; the chained constructor fills only the
			// base Engine field.
			CryptoEngine = cryptoEngine;
			AesKey = cryptographicKey;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LongHeaderAppResetApplicationData"/> class.
		/// </summary>
		protected LongHeaderAppResetApplicationData()
		{ }

		/// <summary>
		/// Gets or sets the application select.
		/// </summary>
		/// <value>The application select.</value>
		public ApplicationSelect ApplicationSelect { get; set; }

		/// <summary>
		/// Gets or sets the sub code.
		/// </summary>
		/// <value>The sub code.</value>
		public byte SubCode { get; set; }

		/// <summary>
		/// Encodes and appends the data.
		/// </summary>
		/// <param name="data">The data.</param>
		protected override void EncodeAndAppendData(ref byte[] data)
		{
			// One byte goes in before the base data: ApplicationSelect in the high nibble and the
			// low four bits of SubCode in the low nibble. DecodeData expects it at this same
			// position.
			System.Array.Resize(ref data, data.Length + 1);
			data[data.Length - 1] = (byte)(((byte)ApplicationSelect << 4) | (SubCode & 0x0F));

			base.EncodeAndAppendData(ref data);
		}

		/// <summary>
		/// Decodes the data.
		/// </summary>
		/// <param name="data">The Data.</param>
		/// <param name="startIndex">The start index.</param>
		/// <param name="size">The size.</param>
		protected override void DecodeData(byte[] data, int startIndex, int size)
		{
			// Put to AppSelect and SubCode from the data.
			ApplicationSelect = (ApplicationSelect)((data[startIndex] & 0xF0) >> 4);
			// Mirrors EncodeAndAppendData; the remaining size - 1 bytes go to the base, starting
			// one byte later.
			SubCode = (byte)(data[startIndex] & 0x0F);

			// Start from one character in because that one was used to set AppSelect and SubCode.
			base.DecodeData(data, startIndex + 1, size - 1);
		}

	}
}
