/*
 * Bootloader-version response whose payload is a single byte, read on decode and returned as a
 * one-byte array on encode.
 */
using System;
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Answers
{
	public class CmdBootVersion : CommandDataResponse<byte, byte>
	{
		public byte BootloaderVersion { get; set; }

		public override byte Code
		{
			get { return CommandCodes.BootVersion; }
		}

		public override string ToString()
		{
			return String.Format("{0}; BootloaderVersion: {1}",
					   base.ToString(), BootloaderVersion);
		}

		protected override void OnDecode(byte[] encodedData)
		{
			// Only the first byte is used; any further bytes are ignored.
			BootloaderVersion = encodedData[0];
		}

		protected override byte[] OnEncode()
		{
			return new[] { BootloaderVersion };
		}
	}
}
