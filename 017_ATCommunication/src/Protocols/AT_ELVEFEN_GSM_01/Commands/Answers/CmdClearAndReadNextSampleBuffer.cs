/*
 * Response whose payload is a samples buffer. Decoding hands the raw bytes to SamplesBuffer, which
 * parses them in its constructor, and encoding serialises the buffer back to bytes.
 */
using AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Data;
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Answers
{
	/// <summary>
	/// Uses code 0x05; CmdReadNextSampleBuffer uses 0x04.
	/// </summary>
	public class CmdClearAndReadNextSampleBuffer: CommandDataResponse<byte,byte>
	{
		public SamplesBuffer SamplesBuffer { get; set; }

		public override byte Code
		{
			get { return CommandCodes.ClearAndReadNextSampleBuffer; }
		}

		public override string ToString()
		{
			return string.Format("{0}\r\nSamplesBuffer:\r\n{1}", base.ToString(), SamplesBuffer);
		}

		protected override void OnDecode(byte[] encodedData)
		{
			SamplesBuffer = new SamplesBuffer(encodedData);
		}

		protected override byte[] OnEncode()
		{
			// Encode rebuilds Data from the current properties, so Data must not be returned
			// before this call.
			SamplesBuffer.Encode();

			return SamplesBuffer.Data;
		}
	}
}
