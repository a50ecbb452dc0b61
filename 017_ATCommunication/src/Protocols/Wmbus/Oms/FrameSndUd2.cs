/*
 * Wraps OMS long-header application data in an outgoing frame whose header carries the SndUd2
 * control value. The application data is stored as given, and the frame holds no key or engine.
 */
using AT.Communication.Protocols.Wmbus.ApplicationData;
using AT.Communication.Protocols.Wmbus.ApplicationData.Headers;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Prototypes;


namespace AT.Communication.Protocols.Wmbus.Oms
{
    public class FrameSndUd2 : Frame
    {
        public FrameSndUd2(byte[] aField, byte hw, byte sw, string mField, Oms.ApplicationData.LongHeaderApplicationData applicationData, bool hasCrc)
        {
            Header = new Header((byte)Wmbus.Data.CFieldTypes.SndUd2, aField, hw, sw, mField, hasCrc);
            HasCrc = hasCrc;
            ApplicationData = applicationData;
        }
    }
}
