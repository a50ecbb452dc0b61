/*
 * Builds a manufacturer-specific long-header frame that carries one 128-byte page together with a
 * 4-byte access code and a page number. The constructor checks the sizes and the CI field and
 * passes no parameters collection to the base. EncodeAndAppendData appends the page block and its
 * CRC to the byte array it receives.
 */
using System;
using AT.Checksum;
using Apt.Utils.Checksum;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Oms.ApplicationData;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Prototypes;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Bootloader
{
    internal class BootloaderApplicationData : LongHeaderApplicationData
	{
		static readonly Crc16Wmbus Crc = new Crc16Wmbus();
		readonly byte[] _accessCode;
		readonly byte[] _pageData;
		readonly byte _pageNumber;

        public BootloaderApplicationData(CiFieldTypes ciField, byte[] aField, byte hw, byte sw, string mField, byte acc, byte sts, ConfigurationField configuration, CryptoEngineBase cryptoEngine, byte[] aesKey, byte[] accessCode, byte pageNumber, byte[] pageData)
            : base(ciField, aField, hw, sw, mField, acc, sts, configuration, (ParametersCollection)null, cryptoEngine, aesKey)
		{
			if (accessCode == null)
			{
				throw new ArgumentNullException("accessCode");
			}

			if (accessCode.Length != 4)
			{
				throw new ArgumentException("accessCode has incorrect lenght");
			}

			if (pageData == null)
			{
				throw new ArgumentNullException("pageData");
			}

			if (pageData.Length != 128)
			{
				throw new ArgumentException("pageData has incorrect lenght", "pageData");
			}

			if ((ciField != CiFieldTypes.ManufacturerSpecyfic_0xB0) && (ciField != CiFieldTypes.ManufacturerSpecyfic_0xB1))
			{
				throw new ArgumentOutOfRangeException("ciField");
			}

			// The arrays are kept by reference, so later changes the caller makes show up in the
			// encoded frame.
			_accessCode = accessCode;
			_pageNumber = pageNumber;
			_pageData = pageData;
		}

        protected override void EncodeAndAppendData(ref byte[] data)
		{
			// Adds a 133-byte block (4 bytes of access code, 1 page number byte, 128 bytes of
			// page) plus 2 CRC bytes. For example, 20 incoming bytes become 155, with the CRC at
			// 153 and 154. The CRC covers only the block, not the incoming bytes.
			var newData = new byte[data.Length+(128+1+4)+2];
			Array.Copy(data, 0, newData, 0, data.Length); 

			int index = data.Length;
			Array.Copy(_accessCode, 0, newData, index, _accessCode.Length); // ACCESS CODE
			newData[index + _accessCode.Length] = _pageNumber; // PAGE NUMBER
			Array.Copy(_pageData, 0, newData, index + (4+1), _pageData.Length); // PAGE DATA

			byte[] crc = Crc.CalculateCrc(newData, index, 128+1+4);
			newData[newData.Length - 2] = crc[0];
			newData[newData.Length - 1] = crc[1];

			data = newData;
		}
	}
}
