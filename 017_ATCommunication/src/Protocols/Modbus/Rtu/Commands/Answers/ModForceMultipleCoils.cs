/*
 * Response to a force-multiple-coils write. It carries the slave id, the first coil address and
 * the coil count in the base's address and value fields, and reports the WriteMultiple action.
 */
using System;
using AT.Communication.Protocols.Modbus.Rtu.Data;

namespace AT.Communication.Protocols.Modbus.Rtu.Commands.Answers
{
	public class ModForceMultipleCoils : ModWriteResponseBase
	{
		public ModForceMultipleCoils(Byte slaveId, UInt16 coilDataAddress, UInt16 numberOfCoils)
			: base(slaveId, coilDataAddress, numberOfCoils)
		{
		}

		public ModForceMultipleCoils()
		{
		}

		public override CommandCodes Code
		{
			get { return CommandCodes.ModForceMultipleCoils; }
		}

		public override ActionType ActionType
		{
			get { return ActionType.WriteMultiple; }
		}
	}
}
