/*
 * Holds one device address: either a radio number alone, or a radio number with a three-character
 * manufacturer and a code. It renders the address as the payload text of an add-address request.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_WMBUS_06_1.Data
{
    public class DeviceAddress
    {
        public int DeviceRadioNumber { get; protected set; }
        public string ManufacturerNumber { get; protected set; }
        public int? DeviceCode { get; protected set; }

        /// <summary>
        /// The manufacturer must be exactly three characters; null or empty throws
        /// ArgumentException before the length check. With the public constructors,
        /// ManufacturerNumber and DeviceCode are either both set or both null.
        /// </summary>
        public DeviceAddress(int deviceRadioNumber, string manufacturerNumber, int deviceCode)
        {
            if (string.IsNullOrEmpty(manufacturerNumber))
            {
                throw new ArgumentException("manufacturerNumber");
            }
            if (manufacturerNumber.Length != 3)
            {
                throw new ArgumentException("ManufacturerNumber is incorrect");
            }

            DeviceRadioNumber = deviceRadioNumber;
            ManufacturerNumber = manufacturerNumber;
            DeviceCode = deviceCode;
        }

        public DeviceAddress(int deviceRadioNumber)
        {
            DeviceRadioNumber = deviceRadioNumber;
            ManufacturerNumber = null;
            DeviceCode = null;
        }

        public string FinalStringForm()
        {
            // A radio-number-only address renders as the plain decimal number, so 42 becomes "42".
            if (ManufacturerNumber == null && DeviceCode == null)
            {
                return DeviceRadioNumber.ToString();
            }

            // For the manufacturer literal compared in the next line, the radio number is written
            // unchanged. Any other manufacturer gets it through IntToBCDInt. Both cases use the
            // form number;manufacturer;code.
            if (ManufacturerNumber == "APT")
            {
                return string.Format("{0};{1};{2}", DeviceRadioNumber, ManufacturerNumber, DeviceCode);
            }
            return string.Format("{0};{1};{2}", DeviceRadioNumber.IntToBCDInt(), ManufacturerNumber, DeviceCode);
        }

        public override string ToString()
        {
            return string.Format("RadioNumber: {0} ManufacturerNumber: {1} DeviceCode: {2}", DeviceRadioNumber,
                                 ManufacturerNumber ?? "default", DeviceCode.HasValue ? DeviceCode.Value.ToString() : "default");
        }
    }
}
