/*
 * Common layout for requests made of a slave id, a command code, a 16-bit address and a 16-bit
 * value, followed by a CRC. Subclasses give the value its meaning, such as a count or a coil
 * state, and may override ActionType, which defaults to Read.
 */
using System;
using AT.Checksum;
using Apt.Utils.Checksum;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Protocols.Modbus.Rtu.Commands;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Modbus.Rtu.Data
{
	public abstract class ModReadWriteRequestBase : CommandDataRequest<CommandCodes>, IModCommands, IDisposable
	{
		public byte SlaveId { get; set; }
		public UInt16 DataAddress { get; set; }

		protected UInt16 Value { get; set; }

		public virtual ActionType ActionType
		{
			get { return ActionType.Read; }
		}

		protected override void OnDecode(byte[] encodedData)
		{
			if (encodedData == null)
				throw new ArgumentNullException("encodedData");

			SlaveId = encodedData[0];

			// A five-byte frame stops after the slave id and leaves the address and value
			// unchanged.
			if (encodedData.Length == 5)
				return;

			DataAddress = BitConverterExtension.ToUInt16(encodedData, 2, false);
			Value = BitConverterExtension.ToUInt16(encodedData, 4, false);
		}

		protected override Byte[] OnEncode()
		{
			// Six bytes come before the CRC: the id, the code, the address at bytes 2-3 and the
			// value at bytes 4-5.
			Byte[] encodedData = new Byte[6];
			encodedData[0] = SlaveId;
			encodedData[1] = (Byte)Code;

			var address = BitConverterExtension.GetBytes(DataAddress);
			var numOfCoilRegister = BitConverterExtension.GetBytes(Value);

			Array.Copy(address, 0, encodedData, 2, 2);
			Array.Copy(numOfCoilRegister, 0, encodedData, 4, 2);

			return new Crc16Modbus().AppendCrc(encodedData);
		}
	}
}
