/*
 * Request that reads a run of coils. The base encodes the slave id, the code, the first address
 * and the coil count held in Value, then appends a CRC.
 */
using System;
using AT.Communication.Protocols.Modbus.Rtu.Data;

namespace AT.Communication.Protocols.Modbus.Rtu.Commands.Requests
{
	public class ModReadCoilStatus : ModReadWriteRequestBase
	{
		public UInt16 NumberOfCoils
		{
			get { return Value; }
			set { Value = value; }
		}

		public ModReadCoilStatus(Byte slaveId, UInt16 firstCoilDataAddress, UInt16 numberOfCoils)
		{
			SlaveId = slaveId;
			DataAddress = firstCoilDataAddress;
			NumberOfCoils = numberOfCoils;
		}

		public ModReadCoilStatus()
		{
		}

		public override CommandCodes Code
		{
			get { return CommandCodes.ModReadCoilStatus; }
		}

	}
}
