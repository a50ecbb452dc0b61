/*
 * Long-header application data whose data section may start with an alarm code byte. The remaining
 * bytes are parsed as parameters by the base class.
 */
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.ApplicationData.Headers;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Protocols.Wmbus.ApplicationData
{
	public class LongHeaderApplicationAlarmCodeData: LongHeaderApplicationData, IApplicationAlarmCodeData
	{	
		public byte? AlarmCode {
			get ;
			private set ;
		}

		public LongHeaderApplicationAlarmCodeData (CiFieldTypes ciField, DataBlock[] dataBlocks): base (ciField, dataBlocks)
		{

		}

		public LongHeaderApplicationAlarmCodeData (CiFieldTypes ciField, byte[]aField, byte hw, byte sw, string mField, byte acc, byte sts, ConfigurationField configuration, ParametersCollection parameters): base (ciField, aField, hw, sw, mField, acc, sts, configuration, parameters)
		{

		}
		
		protected LongHeaderApplicationAlarmCodeData(): base()
		{

		}
				
		/// <summary>
		/// A first byte other than 0x2F becomes AlarmCode and the rest goes to the base parser. For
		/// example, [05, a, b] gives AlarmCode 5 and parameters from [a, b], while a lone byte
		/// leaves Parameters unset. A leading 0x2F leaves AlarmCode null and passes every byte on.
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
