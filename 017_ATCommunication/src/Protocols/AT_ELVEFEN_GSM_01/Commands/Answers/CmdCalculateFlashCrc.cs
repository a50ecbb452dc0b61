/*
 * Response whose whole payload is a 16-bit flash CRC; decode and encode pass the same conversion
 * flag, so the value round-trips.
 */
using System;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Answers
{
	public class CmdCalculateFlashCrc : CommandDataResponse<byte, byte>
	{
		public UInt16 FlashCrc { get; set; }

		public override byte Code
		{
			get { return CommandCodes.CalculateFlashCrc; }
		}

		public override string ToString()
		{
			return string.Format("{0}; FlashCrc: {1}",
					   base.ToString(), FlashCrc);
		}

		protected override void OnDecode(byte[] encodedData)
		{
			// Reads two bytes from offset 0; anything after them is ignored.
			FlashCrc = encodedData.ToUInt16(0, true);
		}

		protected override byte[] OnEncode()
		{
			return FlashCrc.GetBytes(true);
		}
	}
}
