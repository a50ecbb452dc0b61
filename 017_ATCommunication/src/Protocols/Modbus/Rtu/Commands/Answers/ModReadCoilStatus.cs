/*
 * Response to a read-coil-status request. The base decodes the byte count and the packed coil
 * bytes, and this class only supplies its command code.
 */
using System;
using AT.Communication.Protocols.Modbus.Rtu.Data;

namespace AT.Communication.Protocols.Modbus.Rtu.Commands.Answers
{
	public class ModReadCoilStatus : ModReadResponseBase
	{
		public ModReadCoilStatus(Byte slaveId, Byte numberOfBytes, Byte[] coilsData)
			: base(slaveId, numberOfBytes, coilsData)
		{ }

		public ModReadCoilStatus()
		{
		}

		public override CommandCodes Code
		{
			get { return CommandCodes.ModReadCoilStatus; }
		}

	}
}
