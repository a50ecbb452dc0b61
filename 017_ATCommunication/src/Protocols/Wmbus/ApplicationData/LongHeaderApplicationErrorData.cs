/*
 * Long-header application data whose data section may start with a general application error code.
 * The remaining bytes are parsed as parameters by the base class.
 */
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.ApplicationData.Headers;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Protocols.Wmbus.ApplicationData
{
	public class LongHeaderApplicationErrorData: LongHeaderApplicationData, IApplicationErrorData
	{
		public GeneralApplicationErrorCode? GeneralApplicationError {
			get ;
			private set ;
		}
		
		public LongHeaderApplicationErrorData (CiFieldTypes ciField, DataBlock[] dataBlocks): base (ciField, dataBlocks)
		{

		}
		public LongHeaderApplicationErrorData (CiFieldTypes ciField, byte[]aField, byte hw, byte sw, string mField, byte acc, byte sts, ConfigurationField configuration, ParametersCollection parameters): base (ciField, aField, hw, sw, mField, acc, sts, configuration, parameters)
		{

		}
		
		protected LongHeaderApplicationErrorData(): base()
		{

		}
		
		/// <summary>
		/// A first byte other than 0x2F is cast to GeneralApplicationErrorCode and the rest goes to
		/// the base parser. For example, [x, a, b] gives error x and parameters from [a, b]; a
		/// single byte yields only the error. A leading 0x2F leaves the error null and passes all
		/// bytes on.
		/// </summary>
		protected override void DecodeData (byte[] data, int startIndex, int size)
		{
			if (size <= 0) {
				return;
			}

			if (data [startIndex] != 0x2F) {

				GeneralApplicationError = (GeneralApplicationErrorCode)data [startIndex];

				if (size - 1 > 0) {

					base.DecodeData (data, startIndex + 1, size - 1);
				}

			}else{

				base.DecodeData (data, startIndex, size);
			}
		}
	}	
}
