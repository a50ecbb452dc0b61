/*
 * Shared decoding for read responses: the slave id, the byte count and the data bytes that follow.
 */
using System;
using AT.Checksum;
using Apt.Utils.Checksum;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Protocols.Modbus.Rtu.Commands;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Modbus.Rtu.Data
{
	public abstract class ModReadResponseBase : CommandDataResponse<CommandCodes, StatusCodes>, IModCommands, IDisposable
	{
		public byte SlaveId { get; set; }
		public byte NumberOfBytes { get; set; }
		public byte[] Data { get; set; }

		protected ModReadResponseBase(byte slaveId, byte numberOfBytes, byte[] data)
		{
			SlaveId = slaveId;
			NumberOfBytes = numberOfBytes;
			Data = data;
		}

		protected ModReadResponseBase()
		{
		}

		public ActionType ActionType
		{
			get { return ActionType.Read; }
		}

		protected override void OnDecode(byte[] encodedData)
		{
			if (encodedData == null)
				throw new ArgumentNullException("encodedData");

			SlaveId = encodedData[0];

			// A five-byte frame is taken to hold no payload. Only the slave id is read, and the
			// other properties keep their current values.
			if (encodedData.Length == 5)
				return;

			NumberOfBytes = encodedData[2];
			// Data is the NumberOfBytes bytes starting at offset 3, after the slave id, the code
			// and the count.
			Data = encodedData.GetSubArray(3, NumberOfBytes);
		}
	}
}
