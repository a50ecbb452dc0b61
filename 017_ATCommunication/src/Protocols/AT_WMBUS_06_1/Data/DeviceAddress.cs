/*
 * Describes one entry of the converter's address store: a radio number, optionally with a
 * three-letter manufacturer and a device code. It also renders the entry as the text the converter
 * uses.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_WMBUS_06_1.Data
{
    public class DeviceAddress
    {
        #region Properties
        
        public uint DeviceRadioNumber { get; protected set; }

        public string ManufacturerNumber { get; protected set; }

        public int? DeviceCode { get; protected set; }

        #endregion

        /// <summary>
        /// Throws ArgumentException for a manufacturer that is null, empty or not exactly three
        /// characters long.
        /// </summary>
        public DeviceAddress(uint deviceRadioNumber, string manufacturerNumber, int deviceCode)
        {
            if (string.IsNullOrEmpty(manufacturerNumber))
                throw new ArgumentException("manufacturerNumber");

            if (manufacturerNumber.Length != 3)
                throw new ArgumentException("ManufacturerNumber is incorrect");

            DeviceRadioNumber = deviceRadioNumber;
            ManufacturerNumber = manufacturerNumber;
            DeviceCode = deviceCode;
        }

        /// <summary>
        /// Radio-number-only form. Manufacturer and code stay null, and FinalStringForm and
        /// ToString depend on that.
        /// </summary>
        public DeviceAddress(uint deviceRadioNumber)
        {
            DeviceRadioNumber = deviceRadioNumber;
            ManufacturerNumber = null;
            DeviceCode = null;
        }

        public string FinalStringForm()
        {
            // With neither part set, only the radio number is written, for example "12345678".
            if (ManufacturerNumber == null && DeviceCode == null)
                return DeviceRadioNumber.ToString();

            // For this one manufacturer string, the radio number is written unchanged. For any
            // other manufacturer it is first passed through UIntToBCDUint. Both cases use the form
            // "number;manufacturer;code".
            if (ManufacturerNumber == "APT")
                return string.Format("{0};{1};{2}", DeviceRadioNumber, ManufacturerNumber, DeviceCode);
            
            return string.Format("{0};{1};{2}", DeviceRadioNumber.UIntToBCDUint(), ManufacturerNumber, DeviceCode);
        }

        public override string ToString()
        {
            // Missing parts are shown as "default".
            return string.Format("RadioNumber: {0} ManufacturerNumber: {1} DeviceCode: {2}", DeviceRadioNumber, ManufacturerNumber ?? "default", DeviceCode.HasValue ? DeviceCode.Value.ToString() : "default");
        }
    }
}
