/*
 * Builds an outgoing frame whose link-layer header carries the ReqUd1 control value. When the
 * application data is OMS short-header data, the new header is also attached to it, as Frame does
 * for short-header data. Any other type is stored as given.
 */
using AT.Communication.Protocols.Wmbus.ApplicationData;
using AT.Communication.Protocols.Wmbus.ApplicationData.Headers;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Prototypes;


namespace AT.Communication.Protocols.Wmbus.Oms
{
    public class FrameReqUd1 : Frame
    {
        public FrameReqUd1(byte[] aField, byte hw, byte sw, string mField, ApplicationDataBase applicationData, bool hasCrc)
        {
            Header = new Header((byte)Wmbus.Data.CFieldTypes.ReqUd1, aField, hw, sw, mField, hasCrc);
            HasCrc = hasCrc;
            ApplicationData = applicationData;
            if (ApplicationData is Oms.ApplicationData.ShortHeaderApplicationData)
            {
                ((Oms.ApplicationData.ShortHeaderApplicationData)applicationData).DataLinkLayerHeader = Header;
            }
        }
    }
}
