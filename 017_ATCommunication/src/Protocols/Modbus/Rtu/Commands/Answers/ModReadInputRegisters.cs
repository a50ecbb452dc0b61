/*
 * Modbus RTU answer to a read-input-registers request; slave id, byte count and register bytes are
 * passed unchanged to ModReadResponseBase.
 */
using AT.Communication.Protocols.Modbus.Rtu.Data;

namespace AT.Communication.Protocols.Modbus.Rtu.Commands.Answers
{
	public class ModReadInputRegisters : ModReadResponseBase
	{
		#region Constructors
		public ModReadInputRegisters(byte slaveId, byte numberOfBytes, byte[] registerData)
			: base(slaveId, numberOfBytes, registerData)
		{
		}

		public ModReadInputRegisters()
		{
		}
		#endregion

		#region Public properties
		/// <summary>
		/// Code is the only member added here, and it fixes the function code of this answer.
		/// </summary>
		public override CommandCodes Code
		{
			get { return CommandCodes.ModReadInputRegisters; }
		}
		#endregion
	}
}
