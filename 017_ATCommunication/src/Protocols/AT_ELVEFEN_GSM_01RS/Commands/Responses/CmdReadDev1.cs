/*
 * Response whose payload is one DevCode byte followed by the device data. Encoding puts the
 * DevCode byte in front of DeviceData. Decoding splits off the first byte and keeps the rest, so
 * the two round-trip. The argument constructor rejects null device data.
 */
using System;
using AT.Communication.Protocols.AT_ELVEFEN_GSM_01RS.Commands.Enums;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_ELVEFEN_GSM_01RS.Commands.Responses
{
    public class CmdReadDev1 : CommandDataResponse<Byte, Byte>
    {
	    public DevCode DevCode { get; set; }

		public Byte[] DeviceData { get; set; }

		
		public override Byte Code
		{
			get { return AT_ELVEFEN_GSM_01.CommandCodes.ReadDev1; }
		}

        public CmdReadDev1() { }
		

		public CmdReadDev1(DevCode code, Byte[] devData)
		{
			if (devData == null) 
				throw new ArgumentNullException("devData");

			DevCode = code;
			DeviceData = devData;
		}

		protected override Byte[] OnEncode()
		{
			var encodedData = new [] {(Byte) DevCode};
			encodedData = encodedData.Merge(DeviceData);

			return encodedData;
		}

		protected override void OnDecode(Byte[] encodedData)
		{
			if (encodedData == null) 
				throw new ArgumentNullException("encodedData");

			DevCode = (DevCode)encodedData[0];
			// A one-byte payload yields empty DeviceData, since its length is 1 - 1 = 0.
			DeviceData = encodedData.GetSubArray(1,encodedData.Length - 1);
		}

    }
}
