/*
 * Builds an outgoing request frame with the ReqUd2 control value in its link-layer header. OMS
 * short-header application data gets that header attached, matching the short-header handling in
 * Frame. Other application data is stored unchanged.
 */
using AT.Communication.Protocols.Wmbus.ApplicationData;
using AT.Communication.Protocols.Wmbus.ApplicationData.Headers;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Prototypes;


namespace AT.Communication.Protocols.Wmbus.Oms
{
    public class FrameReqUd2 : Frame
    {
        
        public FrameReqUd2(byte[] aField, byte hw, byte sw, string mField, ApplicationDataBase applicationData, bool hasCrc)
        {
            Header = new Header((byte)Wmbus.Data.CFieldTypes.ReqUd2, aField, hw, sw, mField, hasCrc);
            HasCrc = hasCrc;
            ApplicationData = applicationData;
            if (ApplicationData is Oms.ApplicationData.ShortHeaderApplicationData)
            {
                ((Oms.ApplicationData.ShortHeaderApplicationData)applicationData).DataLinkLayerHeader = Header;
            }
        }
    }
}
