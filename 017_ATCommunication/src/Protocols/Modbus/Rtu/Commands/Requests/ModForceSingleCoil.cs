/*
 * Request that sets one coil. The base encodes and decodes the frame, and the coil state travels
 * in the base's 16-bit Value through the WriteStatus property.
 */
using System;
using AT.Communication.Protocols.Modbus.Rtu.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Modbus.Rtu.Commands.Requests
{
	public class ModForceSingleCoil : ModReadWriteRequestBase
	{
		public ModForceSingleCoil(Byte slaveId, UInt16 coilDataAddress, WriteStatus statusToWrite)
		{
			SlaveId = slaveId;
			DataAddress = coilDataAddress;
			WriteStatus = statusToWrite;
		}

		public ModForceSingleCoil()
		{
		}

		/// <summary>
		/// A cast view over Value, so setting it changes the encoded field.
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

		public override ActionType ActionType
		{
			get { return ActionType.WriteSingle; }
		}
	}
}
