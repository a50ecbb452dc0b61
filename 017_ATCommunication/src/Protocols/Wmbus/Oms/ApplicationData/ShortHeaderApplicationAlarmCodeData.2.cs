using AT.Communication.Protocols.Wmbus.ApplicationData;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Prototypes;

namespace AT.Communication.Protocols.Wmbus.Oms.ApplicationData
{
	/// <summary>
	/// Class representing a short header application alarm code.
	/// </summary>
	public class ShortHeaderApplicationAlarmCodeData : ShortHeaderApplicationData, IApplicationAlarmCodeData
	{
		/// <summary>
		/// Gets the alarm code.
		/// </summary>
		/// <value>The alarm code.</value>
		public byte? AlarmCode { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="ShortHeaderApplicationAlarmCodeData" /> class.
		/// </summary>
		/// <param name="dalHeader">The header.</param>
		/// <param name="ciField">The control information field.</param>
		/// <param name="dataBlocks">The application data.</param>
		/// <param name="cryptoEngine">The crypto engine.</param>
		/// <param name="cryptographicKey">The cryptographic key.</param>
		public ShortHeaderApplicationAlarmCodeData(Header dalHeader, CiFieldTypes ciField, DataBlock[] dataBlocks, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
			: base(dalHeader, ciField, dataBlocks, cryptoEngine, cryptographicKey)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="ShortHeaderApplicationAlarmCodeData" /> class.
		/// </summary>
		/// <param name="ciField">The control information field.</param>
		/// <param name="accessNumber">The access number.</param>
		/// <param name="status">The status.</param>
		/// <param name="configuration">The configuration.</param>
		/// <param name="parameters">The application parameters.</param>
		/// <param name="cryptoEngine">The crypto engine.</param>
		/// <param name="cryptographicKey">The cryptographic key.</param>
		public ShortHeaderApplicationAlarmCodeData(CiFieldTypes ciField, byte accessNumber, byte status, ConfigurationField configuration, ParametersCollection parameters, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
			: base(ciField, accessNumber, status, configuration, parameters, cryptoEngine, cryptographicKey)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="ShortHeaderApplicationAlarmCodeData" /> class.
		/// </summary>
		protected ShortHeaderApplicationAlarmCodeData()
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
				// An empty payload leaves AlarmCode null and decodes nothing.
				return;
			}

			// Check to see if first byte is an alarm code.
			if (data[startIndex] != 0x2F)
			{
				// We have an alarm code
				AlarmCode = data[startIndex];

				// Is there more data to decode?
				if ((size - 1) > 0)
				{
					// Any leading byte other than 0x2F is taken as the alarm code. A leading 0x2F
					// filler means no alarm code, and the whole range goes to the base. When the
					// code byte is the only byte, the base decoder is not called.
					base.DecodeData(data, startIndex + 1, size - 1);
				}
			}
			else
			{
				// If not alarm code decode normally as if no alarm code was there.
				base.DecodeData(data, startIndex, size);
			}
		}
	}
}
