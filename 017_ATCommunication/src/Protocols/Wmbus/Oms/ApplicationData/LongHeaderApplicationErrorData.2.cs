using System;
using AT.Communication.Protocols.Wmbus.ApplicationData;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Prototypes;

namespace AT.Communication.Protocols.Wmbus.Oms.ApplicationData
{
	/// <summary>
	/// Class representing a long header application error data.
	/// </summary>
	public class LongHeaderApplicationErrorData : LongHeaderApplicationData, IApplicationErrorData
	{
		/// <summary>
		/// Gets the general application error.
		/// </summary>
		/// <value>The general application error.</value>
		public GeneralApplicationErrorCode? GeneralApplicationError { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="LongHeaderApplicationErrorData" /> class.
		/// </summary>
		/// <param name="ciField">The control information field.</param>
		/// <param name="dataBlocks">The application data.</param>
		/// <param name="cryptoEngine">The crypto engine.</param>
		/// <param name="aesKey">The AES key.</param>
		public LongHeaderApplicationErrorData(CiFieldTypes ciField, DataBlock[] dataBlocks, CryptoEngineBase cryptoEngine, byte[] aesKey)
			: base(ciField, dataBlocks, cryptoEngine, aesKey)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="LongHeaderApplicationErrorData" /> class.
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
		public LongHeaderApplicationErrorData(CiFieldTypes ciField, byte[] aField, Byte hw, byte sw, string mField, Byte acc, Byte sts, ConfigurationField configuration, ParametersCollection parameters, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
			: base(ciField, aField, hw, sw, mField, acc, sts, configuration, parameters, cryptoEngine, cryptographicKey)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="LongHeaderApplicationErrorData" /> class.
		/// </summary>
		protected LongHeaderApplicationErrorData()
		{ }


		/// <summary>
		/// Decodes the data.
		/// </summary>
		/// <param name="data">The Data.</param>
		/// <param name="startIndex">The start index.</param>
		/// <param name="size">The size.</param>
		protected override void DecodeData(byte[] data, int startIndex, int size)
		{
			// Check if we have at least one byte to work with.
			if (size <= 0)
			{
				// An empty payload leaves GeneralApplicationError null and decodes nothing.
				return;
			}

			// Check to see if first byte is a general application error code.
			if (data[startIndex] != 0x2F)
			{
				// We have an error code
				GeneralApplicationError = (GeneralApplicationErrorCode)data[startIndex];

				// Is there more data to decode?
				if ((size - 1) > 0)
				{
					// Any leading byte other than 0x2F is cast to GeneralApplicationErrorCode,
					// whether or not it names a defined member. A leading 0x2F filler means no
					// error code, and the whole range goes to the base. When the error byte is the
					// only byte, the base decoder is not called.
					base.DecodeData(data, startIndex + 1, size - 1);
				}
			}
			else
			{
				// If not error code decode normally as if no error code was there.
				base.DecodeData(data, startIndex, size);
			}
		}
	}
}
