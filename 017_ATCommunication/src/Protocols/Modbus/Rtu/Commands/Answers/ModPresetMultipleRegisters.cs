/*
 * Response to a preset-multiple-registers write. It holds the first register address and the count
 * written in the base's address and value fields, and it replaces the base default with the
 * WriteMultiple action.
 */
using System;
using AT.Communication.Protocols.Modbus.Rtu.Data;

namespace AT.Communication.Protocols.Modbus.Rtu.Commands.Answers
{
	public class ModPresetMultipleRegisters : ModWriteResponseBase
	{
		public ModPresetMultipleRegisters(Byte slaveId, UInt16 firstRegisterDataAddress, UInt16 numberOfRegistersWritten)
			: base(slaveId, firstRegisterDataAddress, numberOfRegistersWritten)
		{
		}

		public ModPresetMultipleRegisters()
		{
		}

		public override CommandCodes Code
		{
			get { return CommandCodes.ModPresentMultipleRegisters; }
		}

		public override ActionType ActionType
		{
			get { return ActionType.WriteMultiple; }
		}


	}
}
