/*
 * Serialises a list of DeviceRegistration entries as 8-byte records followed by a CRC-16, and
 * parses such a buffer back into a list. Each record holds the radio number in bytes 0-3, the
 * M-field in bytes 4-5, the device type in byte 6 and a zero in byte 7. The top bit of the second
 * M-field byte picks the radio number's storage: a raw 32-bit integer when set, BCD when clear,
 * and both directions apply this same rule.
 */
using System;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Protocols.AT_WMBUS_06.Data;
using System.Collections.Generic;
using AT.Checksum;
using Apt.Utils.Checksum;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_WMBUS_06.Commands.Requests
{
    public class Konv2CmdUpdateListOfDevices : CommandDataRequest<CommandCode>
    {
        private static readonly Crc16 Crc16 = new Crc16();
        
        /* Public Properties */
        #region Public Properties

        public List<DeviceRegistration> DevicesList;

        #endregion

        /* Must be overridden */
        #region Overrided Methods

        public override CommandCode Code
        {
            get { return CommandCode.Konv2CmdUpdateListOfDevices; }
        }

        /* Class Constructor */
        #region Constructors

        public Konv2CmdUpdateListOfDevices(List<DeviceRegistration> devicesListToUpgrade)
        {
            this.DevicesList = devicesListToUpgrade;
        }

        public Konv2CmdUpdateListOfDevices()
        {
        }
        #endregion
        #endregion Overrided Methods

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
                throw new ArgumentException("encodedData");

            if (!Crc16.CheckCrc(encodedData))
                throw new FormatException("Invalid CRC");
            
            var deviceCount = (encodedData.Length - 2) / 8; //(length - 2 crc bytes) / (4 radioNumber + 2 Mfield + 1 Settings + 1 Reserved)
            DevicesList = new List<DeviceRegistration>(deviceCount);
            
            // Walks the data part in 8-byte steps: a 26-byte buffer has 24 data bytes and gives
            // records at offsets 0, 8 and 16.
            for (int i = 0; i < encodedData.Length - 2; i += 8)
            {
                var mField = encodedData.GetSubArray(i + 4, 2);
                var deviceType = encodedData[i + 6];

                uint radioNumber;

                // Mask 0x80 on the second M-field byte: 0x93 selects the raw integer read, while
                // 0x13 selects the BCD read.
                if ((mField[1] & 0x80) > 0)
                    radioNumber = (uint)BitConverter.ToInt32(encodedData, i);
                else
                    radioNumber = (uint)BitConverterExtension.BCDToInt(encodedData, i, 4, false);
                // Byte 7 of each record is not read back.
                var device = new DeviceRegistration(radioNumber, mField, deviceType);
                DevicesList.Add(device);
            }
        }

        protected override byte[] OnEncode()
        {
            // A null list throws a plain Exception before any bytes are produced.
            if (DevicesList == null)
                throw new Exception("DevicesList");

            var numberOfDevices = DevicesList.Count;
            // Eight bytes per device, so three devices give 24 record bytes and 26 once the CRC is
            // appended; an empty list gives zero record bytes before the CRC step.
            var encodedData = new Byte[numberOfDevices * 8];

            for (int i = 0; i < numberOfDevices; i++)
            {
                if ((DevicesList[i].MField[1] & 0x80) > 0)
                {
                    // The four bytes come from BitConverter.GetBytes in host byte order, which
                    // matches the BitConverter.ToInt32 read in OnDecode on the same platform.
                    encodedData[i * 8] = BitConverter.GetBytes(DevicesList[i].RadioNumber)[0];
                    encodedData[i * 8 + 1] = BitConverter.GetBytes(DevicesList[i].RadioNumber)[1];
                    encodedData[i * 8 + 2] = BitConverter.GetBytes(DevicesList[i].RadioNumber)[2];
                    encodedData[i * 8 + 3] = BitConverter.GetBytes(DevicesList[i].RadioNumber)[3];
                }
                else
                    Array.Copy(BitConverterExtension.BCDToBytes((int)DevicesList[i].RadioNumber, false), 0, encodedData,
                        i * 8, 4);
                encodedData[i*8 + 4] = DevicesList[i].MField[0];
                // The format bit is kept in the stored M-field, so the decoder can read the number
                // encoding from the record bytes.
                encodedData[i*8 + 5] = DevicesList[i].MField[1];
                encodedData[i*8 + 6] = DevicesList[i].DeviceType;
                encodedData[i*8 + 7] = 0; //Settings +Reserved currently not supported
            }

            return Crc16.AppendCrc(encodedData);
        }

    }
}
