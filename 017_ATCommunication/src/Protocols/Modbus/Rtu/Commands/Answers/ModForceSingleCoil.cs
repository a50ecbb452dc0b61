/*
 * Response to a force-single-coil write. The coil state is stored in the base's UInt16 Value and
 * read back through a WriteStatus cast.
 */
using System;
using AT.Communication.Protocols.Modbus.Rtu.Data;

namespace AT.Communication.Protocols.Modbus.Rtu.Commands.Answers
{
	public class ModForceSingleCoil : ModWriteResponseBase
	{
		public ModForceSingleCoil(Byte slaveId, UInt16 coilDataAddress, WriteStatus statusWritten)
			: base(slaveId, coilDataAddress, (UInt16)statusWritten)
		{
		}

		public ModForceSingleCoil()
		{
		}

		/// <summary>
		/// Casts both ways, so setting this property overwrites Value.
		/// </summary>
		public WriteStatus WriteStatus
		{
			get { return (WriteStatus)Value; }
			set { Value = (UInt16)value; }
		}

		public override CommandCodes Code
		{
			get { return CommandCodes.ModForceSingleCoil; }
		}
	}
}
