/*
 * Decodes write responses that echo a register address and a signed 16-bit value. Its constructor
 * fills the same fields for replies built locally, and ActionType defaults to WriteSingle.
 */
using System;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Protocols.Modbus.Rtu.Commands;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Modbus.Rtu.Data
{
	public abstract class ModWriteInt16ResponseBase : CommandDataResponse<CommandCodes, StatusCodes>, IModCommands, IDisposable
	{
		public byte SlaveId { get; set; }
		public UInt16 DataAddress { get; set; }
		public Int16 Value { get; set; }

		protected ModWriteInt16ResponseBase(byte slaveId, UInt16 dataAddress, Int16 value)
		{
			SlaveId = slaveId;
			DataAddress = dataAddress;
			Value = value;
		}

		protected ModWriteInt16ResponseBase()
		{
		}

		public virtual ActionType ActionType
		{
			get { return ActionType.WriteSingle; }
		}

		protected override void OnDecode(byte[] encodedData)
		{
			if (encodedData == null)
				throw new ArgumentNullException("encodedData");

			SlaveId = encodedData[0];

			if (encodedData.Length == 5)
				return;

			// These reads pass true as the conversion flag, while the request bases pass false for
			// the same offsets.
			DataAddress = BitConverterExtension.ToUInt16(encodedData, 2, true);
			Value = BitConverterExtension.ToInt16(encodedData, 4, true);
		}
	}
}
