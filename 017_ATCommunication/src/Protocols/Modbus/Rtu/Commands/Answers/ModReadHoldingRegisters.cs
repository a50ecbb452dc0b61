/*
 * Modbus RTU answer to a read-holding-registers request; slave id, byte count and register bytes
 * go straight to ModReadResponseBase.
 */
using AT.Communication.Protocols.Modbus.Rtu.Data;

namespace AT.Communication.Protocols.Modbus.Rtu.Commands.Answers
{
	public class ModReadHoldingRegisters : ModReadResponseBase
	{
		#region Constructors
		public ModReadHoldingRegisters(byte slaveId, byte numberOfBytes, byte[] registersData)
			: base(slaveId, numberOfBytes, registersData)
		{
		}

		public ModReadHoldingRegisters()
		{
		}
		#endregion

		#region Public properties
		/// <summary>
		/// Code is the only member this class adds, and it fixes the function code the answer
		/// reports.
		/// </summary>
		public override CommandCodes Code
		{
			get { return CommandCodes.ModReadHoldingRegisters; }
		}
		#endregion
	}
}
