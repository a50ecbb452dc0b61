/*
 * Builds an outgoing frame with the SndUd1 control value around OMS long-header application data.
 * Unlike the request frames, it does not attach the new header to the application data.
 */
using AT.Communication.Protocols.Wmbus.ApplicationData;
using AT.Communication.Protocols.Wmbus.ApplicationData.Headers;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Prototypes;

namespace AT.Communication.Protocols.Wmbus.Oms
{
    public class FrameSndUd1 : Frame
    {
        public FrameSndUd1(byte[] aField, byte hw, byte sw, string mField, Oms.ApplicationData.LongHeaderApplicationData applicationData, bool hasCrc)
        {
            Header = new Header((byte)Wmbus.Data.CFieldTypes.SndUd1, aField, hw, sw, mField, hasCrc);
            HasCrc = hasCrc;
            ApplicationData = applicationData;
        }
    }
}
