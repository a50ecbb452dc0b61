/*
 * Request whose whole payload is one DevCode byte: decode reads the first byte and encode writes
 * it back. CmdSetupDev2 reuses this layout under its own code.
 */
using System;
using AT.Communication.Protocols.AT_ELVEFEN_GSM_01RS.Commands.Enums;
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.AT_ELVEFEN_GSM_01RS.Commands.Requests
{
    public class CmdSetupDev1 : CommandDataRequest<Byte>
    {
		public DevCode DevCode { get; set; }

		public override Byte Code
		{
			get { return AT_ELVEFEN_GSM_01.CommandCodes.SetupDev1; }
		}

		public override string ToString()
		{
			return string.Format("{0}; DevCode: {1}", base.ToString(), DevCode);
		}

		protected override void OnDecode(Byte[] encodedData)
		{
			if (encodedData == null) 
				throw new ArgumentNullException("encodedData");

			// Only the first byte is read; an empty array fails on the index.
			DevCode = (DevCode) encodedData[0];
		}

		protected override Byte[] OnEncode()
		{
			return new[] { (Byte)DevCode };
		}
    }
}
