/*
 * Builds an outgoing SndNke frame that always carries OMS long-header application data with the
 * TransportLayerToDevice_0x80 CI value. The first constructor reuses one address, version, type
 * byte and manufacturer code for both headers. The second fills the link-layer header from the com
 * values and the application header from the meter values.
 */
using AT.Communication.Protocols.Wmbus.ApplicationData.Headers;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Prototypes;

namespace AT.Communication.Protocols.Wmbus.Oms
{
	public class FrameSndNke : Frame
	{
		
		public FrameSndNke(byte[] aField, byte hw, byte sw, string mField, byte status, ConfigurationField configuration, byte accessNumber, bool hasCrc,CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            :this(aField,hw,sw,mField,aField,hw,sw, mField,status,configuration,accessNumber,hasCrc,cryptoEngine,cryptographicKey)
        {
        }

        public FrameSndNke(byte[] comAField, byte comHw, byte comSw, string comMField, byte[] meterAField, byte meterHw, byte meterSw, string meterMField, byte status, ConfigurationField configuration, byte accessNumber, bool hasCrc, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
        {
            Header = new Header((byte)Wmbus.Data.CFieldTypes.SndNke, comAField, comHw, comSw, comMField, hasCrc);
            HasCrc = hasCrc;
            // The engine and key go only into the application data, and this frame's CryptoEngine
            // and AesKey stay unset.
            ApplicationData = new ApplicationData.LongHeaderApplicationData(CiFieldTypes.TransportLayerToDevice_0x80, meterAField, meterHw, meterSw, meterMField, accessNumber, status, configuration, null, cryptoEngine, cryptographicKey);
        }        
	}
}
