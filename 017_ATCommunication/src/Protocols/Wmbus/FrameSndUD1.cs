/*
 * Builds a frame with 0x53 as the first Header argument, mapped to true by IsResponseRequired, and
 * accepts only LongHeaderApplicationData as its application layer.
 */
using AT.Communication.Protocols.Wmbus.ApplicationData;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Checksum;
using Apt.Utils.Checksum;
using CiFieldTypes = AT.Communication.Protocols.Wmbus.Data.CiFieldTypes;

namespace AT.Communication.Protocols.Wmbus
{
    public class FrameSndUd1 : Frame
    {
        public FrameSndUd1(byte[] aField, byte hw, byte sw, string mField, LongHeaderApplicationData applicationData, bool hasCrc)
        {
            Header = new Header(0x53, aField, hw, sw, mField, hasCrc);
            HasCrc = hasCrc;
            ApplicationData = applicationData;
        }        
    }
}
