/*
 * Builds a frame with 0x43 as the first Header argument, mapped to true by IsResponseRequired, and
 * accepts only LongHeaderApplicationData as its application layer.
 */
using AT.Communication.Protocols.Wmbus.ApplicationData;
using CiFieldTypes = AT.Communication.Protocols.Wmbus.Data.CiFieldTypes;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Checksum;
using Apt.Utils.Checksum;

namespace AT.Communication.Protocols.Wmbus
{
    public class FrameSndUd2 : Frame
    {        
        public FrameSndUd2(byte[] aField, byte hw, byte sw, string mField, LongHeaderApplicationData applicationData, bool hasCrc)
        {
            Header = new Header(0x43, aField, hw, sw, mField, hasCrc);
            HasCrc = hasCrc;
            ApplicationData = applicationData;
        }       
    }
}
