/*
 * Acknowledge command with no payload: it encodes to the lone type byte from CommandDataBase,
 * ignores anything after that byte on decode, and rejects DecodeRecivedData with
 * NotSupportedException.
 */
using System;

namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands
{
	public class AckFrameCommand : CommandDataBase
	{
		#region Public overriden properties
		public override CommandTypes Type
		{
			get { return CommandTypes.Acknowledge; }
		}
		#endregion

		protected override void DecodeCommandData(byte[] commandData)
		{
			//Nothing to do
		}

		protected override byte[] EncodeCommandData()
		{
			return new byte[0];
		}

		public override void DecodeRecivedData(byte[] data)
		{
			throw new NotSupportedException();
		}
	}
}
