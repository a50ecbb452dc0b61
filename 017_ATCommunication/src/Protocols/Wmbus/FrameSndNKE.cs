/*
 * Builds a frame with 0x40 as the first Header argument, which IsResponseRequired maps to false,
 * and a LongHeaderApplicationData with CI 0x80 carrying access number, status and configuration.
 */
using AT.Communication.Protocols.Wmbus.ApplicationData;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;

namespace AT.Communication.Protocols.Wmbus
{
    public class FrameSndNke : Frame
    {
        /// <summary>
        /// Uses the same address, hw, sw and M-field for both the header and the application layer.
        /// </summary>
        public FrameSndNke(byte[] aField, byte hw, byte sw, string mField, byte status, ConfigurationField configuration, byte accessNumber, bool hasCrc)
            : this(aField, hw, sw, mField, aField, hw, sw, mField, status, configuration, accessNumber, hasCrc)
        {
        }

        public FrameSndNke(byte[] comAField, byte comHw, byte comSw, string comMField, byte[] meterAField, byte meterHw, byte meterSw, string meterMField,
            byte status, ConfigurationField configuration, byte accessNumber, bool hasCrc)
        {
            Header = new Header(0x40, comAField, comHw, comSw, comMField, hasCrc);            
            HasCrc = hasCrc;
            ApplicationData = new LongHeaderApplicationData(CiFieldTypes.TransportLayerToDevice_0x80, meterAField, meterHw, meterSw, meterMField, accessNumber, status, configuration, null);
        }        
    }
}
