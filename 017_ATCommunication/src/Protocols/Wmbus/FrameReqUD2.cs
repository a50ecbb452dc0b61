/*
 * Built the same way as FrameReqUd1 but with 0x5B as the first Header argument, also mapped to
 * true by IsResponseRequired.
 */
using AT.Communication.Protocols.Wmbus.ApplicationData;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Checksum;
using Apt.Utils.Checksum;
using CiFieldTypes = AT.Communication.Protocols.Wmbus.Data.CiFieldTypes;

namespace AT.Communication.Protocols.Wmbus
{
    public class FrameReqUd2 : Frame
    {
        public FrameReqUd2(byte[] aField, byte hw, byte sw, string mField, ApplicationDataBase applicationData, bool hasCrc)
        {
            Header = new Header(0x5B, aField, hw, sw, mField, hasCrc);
            HasCrc = hasCrc;
            ApplicationData = applicationData;
        }     
    }
}
