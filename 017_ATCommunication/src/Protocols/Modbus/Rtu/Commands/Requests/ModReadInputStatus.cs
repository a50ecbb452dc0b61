/*
 * Request that reads input status for a run of addresses. NumberOfCoils maps onto the base's
 * Value, and the base does all the framing and CRC work.
 */
using System;
using AT.Communication.Protocols.Modbus.Rtu.Data;

namespace AT.Communication.Protocols.Modbus.Rtu.Commands.Requests
{
	public class ModReadInputStatus : ModReadWriteRequestBase
	{
		public UInt16 NumberOfCoils
		{
			get { return Value; }
			set { Value = value; }
		}

		public ModReadInputStatus(Byte slaveId, UInt16 firstCoilDataAddress, UInt16 numberOfCoils)
		{
			SlaveId = slaveId;
			DataAddress = firstCoilDataAddress;
			NumberOfCoils = numberOfCoils;
		}

		public ModReadInputStatus()
		{
		}

		public override CommandCodes Code
		{
			get { return CommandCodes.ModReadInputStatus; }
		}

	}
}
