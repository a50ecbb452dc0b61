/*
 * Request that writes one signed 16-bit register. The Int16 request base builds and parses the
 * six-byte body plus the CRC, and ValueToWrite is a named view of its Value field.
 */
using System;
using AT.Communication.Protocols.Modbus.Rtu.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Modbus.Rtu.Commands.Requests
{
	public class ModPresetSingleRegister : ModWriteInt16RequestBase
	{
		public Int16 ValueToWrite
		{
			get { return Value; }
			set { Value = value; }
		}

		public ModPresetSingleRegister(Byte slaveId, UInt16 firstRegisterDataAddress, Int16 valueToWrite)
		{
			SlaveId = slaveId;
			DataAddress = firstRegisterDataAddress;
			ValueToWrite = valueToWrite;
		}

		public ModPresetSingleRegister()
		{
		}

		public override CommandCodes Code
		{
			get { return CommandCodes.ModPresentSingleRegister; }
		}

		public override ActionType ActionType
		{
			get { return ActionType.WriteSingle; }
		}
	}
}
