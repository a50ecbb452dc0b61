using System;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using Apt.Utils.Conversion;
using AT.Prototypes;

namespace AT.Communication.Protocols.Wmbus.Oms.ApplicationData
{
	/// <summary>
	/// Class representing a long-header clock synchronisation application data.
	/// </summary>
	public class LongHeaderClockSyncApplicationData : LongHeaderApplicationData
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LongHeaderClockSyncApplicationData" /> class.
		/// </summary>
		/// <param name="ciField">The ci field.</param>
		/// <param name="dataBlocks">The data blocks.</param>
		/// <param name="aesKey">The aes key.</param>
		public LongHeaderClockSyncApplicationData(CiFieldTypes ciField, DataBlock[] dataBlocks, byte[] aesKey)
		{
			CiField = ciField;
			AesKey = aesKey;

			// AesKey is set before Decode so that the inherited OnDecode can decrypt.
			Decode(dataBlocks);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LongHeaderClockSyncApplicationData" /> class.
		/// </summary>
		/// <param name="aField">The a field.</param>
		/// <param name="hw">The hw.</param>
		/// <param name="sw">The sw.</param>
		/// <param name="mField">The m field.</param>
		/// <param name="acc">The acc.</param>
		/// <param name="sts">The STS.</param>
		/// <param name="configuration">The configuration.</param>
		/// <param name="tcField">The tc field.</param>
		/// <param name="systemClock">The system clock.</param>
		/// <param name="cryptoEngine">The crypto engine.</param>
		/// <param name="cryptographicKey">Cryptographic key.</param>
		/// <exception cref="System.ArgumentNullException">aField</exception>
		public LongHeaderClockSyncApplicationData(byte[] aField, Byte hw, byte sw, string mField, Byte acc, Byte sts, ConfigurationField configuration, Data.TcFields tcField, Data.SystemClock systemClock, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
			: base(GetCiField(tcField), aField, hw, sw, mField, acc, sts, configuration, null, cryptoEngine, cryptographicKey)
		{
			// These checks run after the base constructor has already received aField, since the
			// base constructor call always runs first.
			if (aField == null) throw new ArgumentNullException("aField");
			if (systemClock == null) throw new ArgumentNullException("systemClock");

			TcField = tcField;
			SystemClock = systemClock;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LongHeaderClockSyncApplicationData" /> class.
		/// </summary>
		protected LongHeaderClockSyncApplicationData()
		{ }

		/// <summary>
		/// Gets or sets the time-sync type.
		/// </summary>
		/// <value>The time-sync type.</value>
		public Data.TcFields TcField { get; set; }

		/// <summary>
		/// Gets or sets the system clock.
		/// </summary>
		/// <value>The system clock.</value>
		public Data.SystemClock SystemClock { get; set; }

		/// <summary>
		/// Gets the ci field.
		/// </summary>
		/// <param name="tcField">The tc field.</param>
		/// <returns>CiFieldTypes.</returns>
		/// <exception cref="ArgumentOutOfRangeException">tcField</exception>
		private static CiFieldTypes GetCiField(Data.TcFields tcField)
		{
			// SetTime maps to CI 0x6C, and both time-difference commands map to 0x6D. Any other
			// value throws before the constructor body runs.
			switch (tcField)
			{
				case Data.TcFields.SetTime:
					return CiFieldTypes.TimeSyncToDeviceLong_0x6C;

				case Data.TcFields.AddTimeDifference:
				case Data.TcFields.SubtractTimeDifference:
					return CiFieldTypes.TimeSyncToDeviceLong_0x6D;

				default:
					throw new ArgumentOutOfRangeException("tcField");
			}
		}

		/// <summary>
		/// Encodes and appends the data.
		/// </summary>
		/// <param name="data">The data.</param>
		/// <exception cref="System.NotSupportedException"></exception>
		protected override void EncodeAndAppendData(ref byte[] data)
		{
			// Encoding needs either SaveSystemTime set or a DateAndTime value to write.
			if(SystemClock.SaveSystemTime == false &&
			   SystemClock.DateAndTime == null)
				throw new NullReferenceException("SystemClock has invalid value");

			// Always 14 bytes, whatever the command: one TC byte, nine time bytes and four 0x2F
			// verification bytes.
			var output = new byte[data.Length + 14];
			Array.Copy(data, 0, output, 0, data.Length);

			int index = data.Length;
			// The low two bits carry TcField; DecodeData reads them back with the matching mask.
			output[index] &= 0xFC;
			output[index] |= (byte) TcField;
			++index;

			switch (TcField)
			{
				case Data.TcFields.SetTime:
					Array.Copy(new Parameters.Data.TypeI(SystemClock.DateAndTime).Encode(), 0, output, index, 6);
					index += 6;
					Array.Clear(output, index, 3);
					index += 3;
					// DecodeData rejects the data unless these four bytes are all 0x2F.
					output.Fill(index, 4, 0x2F);
					break;

				case Data.TcFields.AddTimeDifference:
				case Data.TcFields.SubtractTimeDifference:
					// Three Type J bytes, then six zero bytes, fill the same nine-byte slot.
					Array.Copy(new Parameters.Data.TypeJ(SystemClock.DateAndTime).Encode(), 0, output, index, 3);
					index += 3;
					Array.Clear(output, index, 6);
					index += 6;
					output.Fill(index, 4, 0x2F);
					break;

				default:
					throw new NotSupportedException(string.Format("TcField {0} is not supported", TcField));
			}

			data = output;

			// The base data is appended after the 14 clock bytes.
			base.EncodeAndAppendData(ref data);
		}

		/// <summary>
		/// Decodes the data.
		/// </summary>
		/// <param name="data">The Data.</param>
		/// <param name="startIndex">The start index.</param>
		/// <param name="size">The size.</param>
		/// <exception cref="System.NotSupportedException"></exception>
		/// <exception cref="Exception">Invalid command verification</exception>
		protected override void DecodeData(byte[] data, int startIndex, int size)
		{
			var index = startIndex;

			// Only the low two bits select the command; the higher bits are ignored.
			TcField = (Data.TcFields)(data[index] & 0x03);
			++index;

			switch (TcField)
			{
				case Data.TcFields.SetTime:
					DateTime? time2 = new Parameters.Data.TypeI(data.GetSubArray(index, 6)).Value;
					SystemClock = new Data.SystemClock { DateAndTime = time2 };
					// The three bytes after the time value are skipped without being checked.
					index += 6 + 3;

					if (data[index] != 0x2F || data[index + 1] != 0x2F || data[index + 2] != 0x2F || data[index + 3] != 0x2F)
						throw new Exception("Invalid command verification");

					index += 4;
					break;

				case Data.TcFields.AddTimeDifference:
				case Data.TcFields.SubtractTimeDifference:
					DateTime? time3 = new Parameters.Data.TypeJ(data.GetSubArray(index, 3)).Value;
					SystemClock = new Data.SystemClock { DateAndTime = time3 };
					index += 3 + 6;

					if (data[index] != 0x2F || data[index + 1] != 0x2F || data[index + 2] != 0x2F || data[index + 3] != 0x2F)
						throw new Exception("Invalid command verification");

					index += 4;
					break;

				default:
					throw new NotSupportedException(string.Format("TcField {0} is not supported", TcField));
			}

			// Whatever follows the 14 clock bytes goes to the base; a payload of exactly 14 bytes
			// passes a size of zero.
			var newSize = size - (index - startIndex);
			base.DecodeData(data, index, newSize);
		}

	}
}
