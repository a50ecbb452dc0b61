/*
 * Builds an error reply that names the failed command and a status code. It can only be encoded,
 * because decoding throws.
 */
using System;
using AT.Checksum;
using Apt.Utils.Checksum;
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.Modbus.Rtu.Data
{
	public class ErrorCommand : CommandDataBase
	{
		public byte SlaveId { get; set; }
		public CommandCodes OrginalCommand { get; set; }
		public StatusCodes Status { get; set; }

		public ErrorCommand(byte slaveId, CommandCodes orginalCommand, StatusCodes status)
		{
			SlaveId = slaveId;
			OrginalCommand = orginalCommand;
			Status = status;
		}

		public override Boolean IsRequest
		{
			get { return false; }
		}

		public override Boolean IsResponse
		{
			get { return true; }
		}

		protected override void OnDecode(byte[] encodedData)
		{
			throw new NotSupportedException();
		}

		protected override Byte[] OnEncode()
		{
			var errorFrame = new Byte[3];

			errorFrame[0] = SlaveId;
			// Setting the high bit marks the reply as an error: command 0x05 becomes 0x85, and the
			// frame decoder strips that bit again.
			errorFrame[1] = (Byte) ((Byte) OrginalCommand | 0x80);
			errorFrame[2] = (Byte) Status;

			return new Crc16Modbus().AppendCrc(errorFrame);
		}
	}
}
