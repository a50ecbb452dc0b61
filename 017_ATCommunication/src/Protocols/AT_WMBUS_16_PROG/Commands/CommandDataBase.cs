/*
 * Base for AT-WMBUS-16-PROG command payloads, laid out as one type byte followed by subclass data.
 * OnEncode asks the subclass for its data and puts Type in front of it. OnDecode checks that
 * prefix and hands the rest to DecodeCommandData. GetCommandData maps a received type byte to a
 * fresh instance, which Frame creates before it decodes the bytes.
 */
using System;
using AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands.Programmer;
using AT.Communication.Protocols.EncodedData;

namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands
{
	public abstract class CommandDataBase : EncodedDataBase
	{
		#region Public properties
		public abstract CommandTypes Type { get; }
		#endregion

		#region Protected abstract methods
		protected abstract void DecodeCommandData(Byte[] commandData);
		protected abstract Byte[] EncodeCommandData();
		#endregion

		#region Public abstract methods
		/// <summary>
		/// Separate entry point for raw reply bytes that carry no type prefix; the ADC commands
		/// parse a two-byte reading here, and the payload-less commands throw.
		/// </summary>
		public abstract void DecodeRecivedData(Byte[] data);
		#endregion

		#region Protected methods
		protected override byte[] OnEncode()
		{
			// Example: Type 0x05 with data {0xAA, 0xBB} encodes as {0x05, 0xAA, 0xBB}, and an
			// empty payload gives just {0x05}.
			var data = EncodeCommandData();

			//Save type byte and data
			var encodedData = new Byte[data.Length + 1];
			encodedData[0] = (byte)Type;
			data.CopyTo(encodedData, 1);

			return encodedData;
		}

		protected override void OnDecode(byte[] encodedData)
		{
			// Null or empty input throws, and so does a first byte that differs from Type, before
			// any subclass code runs; a lone type byte reaches DecodeCommandData as an empty
			// array.
			if (encodedData == null)
			{
				throw new ArgumentNullException("encodedData");
			}

			//Check length
			if (encodedData.Length == 0)
			{
				throw new ArgumentOutOfRangeException("encodedData");
			}

			//Request is always start with type byte
			if (encodedData[0] != (byte)Type)
			{
				throw new Exception("Invalid command type");
			}

			//Create block for data
			var dataType = new byte[encodedData.Length - 1];

			//Copy data 
			Array.Copy(encodedData, 1, dataType, 0, dataType.Length);

			//Decode command data
			DecodeCommandData(dataType);
		}
		#endregion

		#region Public methods
		public static CommandDataBase GetCommandData(CommandTypes commandType)
		{
			CommandDataBase commandData;
			switch (commandType)
			{
				case CommandTypes.ProgrammerGetVersion:
					commandData = new ProgrammerGetVersionCommand();
					break;
				case CommandTypes.Acknowledge:
					commandData = new AckFrameCommand();
					break;
				case CommandTypes.Data:
					commandData = new DataFrameCommand();
					break;
				case CommandTypes.NoErrors:
					commandData = new NoErrorsCommand();
					break;
				case CommandTypes.ExecError:
					commandData = new ExecErrorCommand();
					break;
				case CommandTypes.ProgrammerGetSerialNumber:
				case CommandTypes.ProgrammerSaveSerialNumber:
					// Serial-number types yield null, so Frame keeps no command data for them;
					// every type not listed in this switch throws.
					commandData = null;
					break;
				default:
					throw new Exception("Invalid command type");
			}

			return commandData;
		}

		public override string ToString()
		{
			return Type.ToString();
		}
		#endregion
	}
}
