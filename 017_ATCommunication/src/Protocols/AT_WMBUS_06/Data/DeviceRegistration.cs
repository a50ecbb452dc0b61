/*
 * Holds one device entry as Konv2CmdListOfDevices reads it: radio number, manufacturer field bytes
 * and a type byte.
 */
namespace AT.Communication.Protocols.AT_WMBUS_06.Data
{
    public class DeviceRegistration
    {
        public uint RadioNumber { get; set; }

        /// <summary>
        /// Two raw bytes per entry, stored and written back unchanged.
        /// </summary>
        public byte[] MField { get; set; }

        public byte DeviceType { get; set; }

        public DeviceRegistration(uint radioNumber, byte[] mfield, byte devType)   // tym sa plni vypis z hardware 
        {
            RadioNumber = radioNumber;
            MField = mfield;
            DeviceType = devType;
        }
    }
}
