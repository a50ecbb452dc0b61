using System;
using System.Collections.Generic;
using AT.Communication.Protocols.AT_WMBUS_06.Data;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_WMBUS_06.Commands.Responses
{
    /// <summary>
    /// The data is a run of 8-byte device records: 4 bytes radio number, 2 bytes M-field, 1 byte
    /// type, 1 unused.
    /// </summary>
    public class Konv2CmdListOfDevices : CommandDataResponse<CommandCode, StatusCodes>
    {
        public List<DeviceRegistration> DevicesList;

        #region Overrides

        public override CommandCode Code
        {
            get { return CommandCode.Konv2CmdListOfDevices; }
        }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentException("encodedData");
            }

            // 1 rigester = 8B = 33bit(uint: 32bit + func bit) + 16 (MField) + 8 (device type) + 8 (nepouziva sa) = 64 bit
            var registerCount = encodedData.Length/8;

            this.DevicesList = new List<DeviceRegistration>(registerCount);

            // The loop stops two bytes before the end, so trailing bytes left over from a partial
            // record are not read as one.
            for (var i = 0; i < (encodedData.Length - 2); i = i + 8)
            {
                //mfield
                var mfieldBytes = encodedData.GetSubArray(i + 4, 2);

                // type
                //radionumber 4B - 2B za sebu - 1B - 1B
                var type = encodedData[i + 6];

                uint radionumber;
                // kontrola ci je mField/logo APT alebo hard = vtedy sa kontroluje cislo s bitom rozdeľovacom
                if (global::AT.Communication.Protocols.Wmbus.Data.MField.Decode((ushort)(BitConverter.ToInt16(encodedData, i + 4) & 524287)) == "APT")
                {
                    radionumber = BitConverterExtension.ToUInt32(encodedData, i, true);

                }
                else
                {
                    radionumber = (uint) BitConverterExtension.BcdToInt(encodedData, i, 4, false);
                }

                var dev = new DeviceRegistration(radionumber, mfieldBytes, type);

                this.DevicesList.Add(dev);
            }
        }

        protected override byte[] OnEncode()
        {
            if (DevicesList == null)
            {
                throw new Exception("DevicesList"); 
            }

            // Writes the records back in the same 8-byte layout, with a zero in the unused byte:
            // the radio number little-endian for APT, else as little-endian BCD, as it is read.
            var result = new Byte[0];
            foreach (var dev in DevicesList)
            {
                var radionumber = global::AT.Communication.Protocols.Wmbus.Data.MField.Decode(dev.MField, 0) == "APT"
                    ? BitConverterExtension.GetBytes(dev.RadioNumber, true)
                    : BitConverterExtension.BCDToBytes(dev.RadioNumber, false);
                var mfield = dev.MField;
                var type = new [] {dev.DeviceType} ;
                var res = new [] {(byte)0};
                result = result.Merge(radionumber);
                result = result.Merge(mfield);
                result = result.Merge(type);
                result = result.Merge(res);
            }

            return result;
        }

        #endregion Overrides
    }
}
