/*
 * Request that reads a block of holding registers. NumberOfRegisters is stored in the base's Value
 * field, which the base encodes after the first address, and the base reports a Read action.
 */
using System;
using AT.Communication.Protocols.Modbus.Rtu.Data;

namespace AT.Communication.Protocols.Modbus.Rtu.Commands.Requests
{
	public class ModReadHoldingRegisters : ModReadWriteRequestBase
	{
		public UInt16 NumberOfRegisters
		{
			get { return Value; }
			set { Value = value; }
		}

		public ModReadHoldingRegisters(Byte slaveId, UInt16 firstRegisterDataAddress, UInt16 numberOfRegisters)
		{
			SlaveId = slaveId;
			DataAddress = firstRegisterDataAddress;
			NumberOfRegisters = numberOfRegisters;
		}

		public ModReadHoldingRegisters()
		{
		}

		public override CommandCodes Code
		{
			get { return CommandCodes.ModReadHoldingRegisters; }
		}

	}
}
