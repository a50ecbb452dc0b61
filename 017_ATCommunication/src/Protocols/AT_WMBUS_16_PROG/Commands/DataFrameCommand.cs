/*
 * Data frame whose payload is a count byte followed by that many bytes; decoding stores the bytes
 * after the count in Data.
 */
using System;

namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands
{
	public class DataFrameCommand : CommandDataBase
	{
		#region Public properties
		public Byte[] Data { get; set; }
		#endregion

		#region Public overriden properties
		public override CommandTypes Type
		{
			get { return CommandTypes.Data; }
		}
		#endregion

		#region Protected methods
		protected override void DecodeCommandData(byte[] commandData)
		{
			// Example: {3, 0x0A, 0x0B, 0x0C} passes because 3 equals 4 - 1, and it sets Data to
			// {0x0A, 0x0B, 0x0C}; {3, 0x0A} throws.
			if (commandData == null)
			{
				throw new ArgumentNullException("commandData");
			}

			//Check stack length
			if (commandData.Length == 0)
			{
				throw new ArgumentOutOfRangeException("commandData");
			}

			//Check stack length
			if (commandData[0] != (commandData.Length - 1))
			{
				throw new Exception("Invalid size of data content");
			}

			//create stack
			Data = new byte[commandData.Length - 1];

			//Copy stack
			Array.Copy(commandData, 1, Data, 0, Data.Length);
		}

		protected override byte[] EncodeCommandData()
		{
			// Data goes out as it stands, without the count byte that decoding checks for; a null
			// Data gives an empty payload.
			return Data ?? new Byte[0];
		}
		#endregion

		#region Public methods
		public override void DecodeRecivedData(byte[] data)
		{
			throw new NotSupportedException();
		}
		#endregion
	}
}
