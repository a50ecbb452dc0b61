/*
 * Modbus RTU answer to a read-input-status request; slave id, byte count and input bytes are
 * handed unchanged to ModReadResponseBase.
 */
using AT.Communication.Protocols.Modbus.Rtu.Data;

namespace AT.Communication.Protocols.Modbus.Rtu.Commands.Answers
{
	public class ModReadInputStatus : ModReadResponseBase
	{
		#region Constructors
		public ModReadInputStatus(byte slaveId, byte numberOfBytes, byte[] inputsData)
			: base(slaveId, numberOfBytes, inputsData)
		{
		}

		public ModReadInputStatus()
		{
		}
		#endregion

		#region Public properties
		/// <summary>
		/// Code is the only member added here, and it selects the function code of this answer.
		/// </summary>
		public override CommandCodes Code
		{
			get { return CommandCodes.ModReadInputStatus; }
		}
		#endregion
	}
}
