/*
 * Uses the same six-byte request layout as the unsigned base, but the value field is a signed
 * Int16. The register-writing requests build on it, and ActionType defaults to Read unless it is
 * overridden.
 */
using System;
using AT.Checksum;
using Apt.Utils.Checksum;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Protocols.Modbus.Rtu.Commands;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Modbus.Rtu.Data
{
	public abstract class ModWriteInt16RequestBase : CommandDataRequest<CommandCodes>, IModCommands, IDisposable
	{
		public byte SlaveId { get; set; }
		public UInt16 DataAddress { get; set; }

		protected Int16 Value { get; set; }

		public virtual ActionType ActionType
		{
			get { return ActionType.Read; }
		}

		protected override void OnDecode(byte[] encodedData)
		{
			if (encodedData == null)
				throw new ArgumentNullException("encodedData");

			SlaveId = encodedData[0];

			// A five-byte frame only yields the slave id.
			if (encodedData.Length == 5)
				return;

			DataAddress = BitConverterExtension.ToUInt16(encodedData, 2, false);
			Value = BitConverterExtension.ToInt16(encodedData, 4, false);
		}

		protected override Byte[] OnEncode()
		{
			Byte[] encodedData = new Byte[6];
			encodedData[0] = SlaveId;
			encodedData[1] = (Byte)Code;

			var address = BitConverterExtension.GetBytes(DataAddress);
			// The signed value fills bytes 4-5 after the address, and a CRC is then appended.
			var numOfRegister = BitConverterExtension.GetBytes(Value);

			Array.Copy(address, 0, encodedData, 2, 2);
			Array.Copy(numOfRegister, 0, encodedData, 4, 2);

			return new Crc16Modbus().AppendCrc(encodedData);
		}

	}
}
