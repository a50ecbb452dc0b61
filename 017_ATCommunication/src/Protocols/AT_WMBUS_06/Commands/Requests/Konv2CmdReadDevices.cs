/*
 * Carries a 16-bit DeviceIndex as the request payload: OnEncode turns it into two bytes and
 * OnDecode reads it back from the start of a buffer. The parameterless constructor starts the
 * index at zero.
 */
using System;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_WMBUS_06.Commands.Requests
{
    public class Konv2CmdReadDevices : CommandDataRequest<CommandCode>
    {

        /* Public Properties */
        #region Public Properties
        

        /* Must be overridden */
        #region Overrided Methods

        public override CommandCode Code
        {
            get { return  CommandCode.Konv2CmdReadDevices; }
        }
        #endregion overrided methods

        #endregion Public Properties

        /* Public Properties */
        #region Public Properties

        /// <summary>
        /// Code of next device from flash memory
        /// </summary>
        public ushort DeviceIndex { get; set; }

        #endregion


        /* Class Constructor */
        #region Constructors

        public Konv2CmdReadDevices(ushort deviceIndex)
        {
            this.DeviceIndex = deviceIndex;
        }

        public Konv2CmdReadDevices()
        {
            this.DeviceIndex = 0;
        }
        #endregion Constructors

        #region Overrided methods

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
                throw new ArgumentException("encodedData");

            // Only the first two bytes are read; any further bytes in the buffer are ignored.
            DeviceIndex = BitConverterExtension.ToUInt16(encodedData, 0, true);
        }

        protected override byte[] OnEncode()
        {
            // BitConverter.GetBytes yields two bytes in the host's byte order, little-endian on
            // common platforms, so a DeviceIndex of 0x0102 encodes as 02 01 there.
            return BitConverter.GetBytes(DeviceIndex);            
        }
        #endregion Overrided methods
    }
}
