/*
 * Short-header application data whose data section may begin with an alarm code byte. The base
 * class parses whatever follows as parameters.
 */
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.ApplicationData.Headers;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Protocols.Wmbus.ApplicationData
{
	public class ShortHeaderApplicationAlarmCodeData: ShortHeaderApplicationData,IApplicationAlarmCodeData
	{
		public byte? AlarmCode {
			get ;
			private set ;
		}
		public ShortHeaderApplicationAlarmCodeData (CiFieldTypes ciField, DataBlock[] dataBlocks): base (ciField, dataBlocks)
		{

		}

		public ShortHeaderApplicationAlarmCodeData (CiFieldTypes ciField, byte accessNumber, byte status, ConfigurationField configuration, ParametersCollection parameters): base (ciField, accessNumber, status, configuration, parameters)
		{

		}

		protected ShortHeaderApplicationAlarmCodeData(): base()
		{

		}

		/// <summary>
		/// A first byte other than 0x2F is stored as AlarmCode and the remaining bytes go to the
		/// base parser. For example, [07, a] gives AlarmCode 7 and parameters from [a]. A leading
		/// 0x2F leaves AlarmCode null and hands over the whole section.
		/// </summary>
		protected override void DecodeData (byte[] data, int startIndex, int size)
		{
			if (size <= 0) {
				return;
			}

			if (data [startIndex] != 0x2F) {

				AlarmCode = data [startIndex];

				if (size - 1 > 0) {

					base.DecodeData (data, startIndex + 1, size - 1);
				}

			}else{

				base.DecodeData (data, startIndex, size);
			}
		}
	}	
}
