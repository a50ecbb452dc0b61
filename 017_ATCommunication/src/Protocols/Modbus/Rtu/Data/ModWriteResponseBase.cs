/*
 * Decodes write responses that echo an address and an unsigned 16-bit value, which the subclasses
 * use for a coil state or a count. ActionType defaults to WriteSingle, and the multi-write answers
 * override it.
 */
using System;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Protocols.Modbus.Rtu.Commands;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Modbus.Rtu.Data
{
	public abstract class ModWriteResponseBase : CommandDataResponse<CommandCodes, StatusCodes>, IModCommands, IDisposable
	{
		public byte SlaveId { get; set; }
		public UInt16 DataAddress { get; set; }
		public UInt16 Value { get; set; }

		protected ModWriteResponseBase(byte slaveId, UInt16 dataAddress, UInt16 value)
		{
			SlaveId = slaveId;
			DataAddress = dataAddress;
			Value = value;
		}

		protected ModWriteResponseBase()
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

			// A five-byte frame only updates the slave id and leaves the address and value as they
			// were.
			if (encodedData.Length == 5)
				return;

			DataAddress = BitConverterExtension.ToUInt16(encodedData, 2, true);
			Value = BitConverterExtension.ToUInt16(encodedData, 4, true);
		}
	}
}
