/*
 * Builds an outgoing frame whose Header gets 0x5A as its first argument, a value
 * IsResponseRequired maps to true, and stores the given application data for encoding.
 */
using AT.Communication.Protocols.Wmbus.ApplicationData;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Checksum;
using Apt.Utils.Checksum;
using CiFieldTypes = AT.Communication.Protocols.Wmbus.Data.CiFieldTypes;

namespace AT.Communication.Protocols.Wmbus
{
    public class FrameReqUd1 : Frame
    {
        public FrameReqUd1(byte[] aField, byte hw, byte sw, string mField, ApplicationDataBase applicationData, bool hasCrc)
        {
            HasCrc = hasCrc;
            Header = new Header(0x5A, aField, hw, sw, mField, hasCrc);
            ApplicationData = applicationData;
        }
    }
}
