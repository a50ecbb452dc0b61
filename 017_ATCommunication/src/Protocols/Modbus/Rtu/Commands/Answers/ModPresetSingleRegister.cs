/*
 * Response to a preset-single-register write. The signed 16-bit value written comes from the Int16
 * response base, which decodes the address and the value.
 */
using System;
using AT.Communication.Protocols.Modbus.Rtu.Data;

namespace AT.Communication.Protocols.Modbus.Rtu.Commands.Answers
{
	public class ModPresetSingleRegister : ModWriteInt16ResponseBase
	{
		public ModPresetSingleRegister(Byte slaveId, UInt16 registerDataAddress, Int16 valueWritten)
			: base(slaveId, registerDataAddress, valueWritten)
		{
		}

		public ModPresetSingleRegister()
		{
		}

		public override CommandCodes Code
		{
			get { return CommandCodes.ModPresentSingleRegister; }
		}

	}
}
