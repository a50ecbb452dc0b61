/*
 * Request that reads a block of input registers. The register count travels in the base's Value
 * field, and the base handles the framing, the CRC and the Read action.
 */
using System;
using AT.Communication.Protocols.Modbus.Rtu.Data;

namespace AT.Communication.Protocols.Modbus.Rtu.Commands.Requests
{
	public class ModReadInputRegisters : ModReadWriteRequestBase
	{
		public UInt16 NumberOfRegister
		{
			get { return Value; }
			set { Value = value; }
		}

		public ModReadInputRegisters(Byte slaveId, UInt16 firstRegisterDataAddress, UInt16 numberOfRegister)
		{
			SlaveId = slaveId;
			DataAddress = firstRegisterDataAddress;
			NumberOfRegister = numberOfRegister;
		}

		public ModReadInputRegisters()
		{
		}

		public override CommandCodes Code
		{
			get { return CommandCodes.ModReadInputRegisters; }
		}

	}
}
