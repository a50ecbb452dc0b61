/*
 * Wraps one Modbus RTU message and picks the command class that encodes or decodes its body.
 * Decoding checks the CRC, strips an error bit from the function code, and calls the response or
 * request factory according to the constructor's flag. Encoding lets the command build its bytes,
 * then checks that it has a matching request, response or error type.
 */
using System;
using AT.Checksum;
using Apt.Utils.Checksum;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Protocols.Frames;
using AT.Communication.Protocols.Modbus.Rtu.Data;

namespace AT.Communication.Protocols.Modbus.Rtu
{
	public class Frame : FrameBase
	{
		/// <summary>
		/// These typed members hide the base's CommandData and Status, so code that holds a
		/// FrameBase reference sees the base members instead.
		/// </summary>
		public new CommandDataBase CommandData { get; set; }
		public bool IsResponse { get; private set; }
		public new StatusCodes? Status { get; protected set; }

		/// <summary>
		/// The flag must be set before Decode, because OnDecode uses it to choose between the
		/// response factory and the request factory.
		/// </summary>
		public Frame(Byte[] encodedData, Boolean isResponse)
		{
			IsResponse = isResponse;
			Decode(encodedData);
		}

		public Frame(ErrorCommand errorCommand)
		{
			CommandData = errorCommand;
			IsResponse = true;
			Encode();
		}

		public Frame(CommandDataRequest<CommandCodes> request)
		{
			CommandData = request;
			IsResponse = false;
			Encode();
		}

		public Frame(CommandDataResponse<CommandCodes, StatusCodes> response)
		{
			CommandData = response;
			IsResponse = true;
			Encode();
		}

		/// <summary>
		/// Maps a function code to a new response object and lets that object parse the whole
		/// frame. Unknown codes throw ArgumentOutOfRangeException.
		/// </summary>
		protected CommandDataBase DecodeResponseData(CommandCodes cmd, Byte[] encodedData)
		{
			CommandDataBase commandDataBase;

			switch (cmd)
			{
				case CommandCodes.ModForceMultipleCoils:
					commandDataBase = new Commands.Answers.ModForceMultipleCoils();
					break;
				case CommandCodes.ModForceSingleCoil:
					commandDataBase = new Commands.Answers.ModForceSingleCoil();
					break;
				case CommandCodes.ModPresentMultipleRegisters:
					commandDataBase = new Commands.Answers.ModPresetMultipleRegisters();
					break;
				case CommandCodes.ModPresentSingleRegister:
					commandDataBase = new Commands.Answers.ModPresetSingleRegister();
					break;
				case CommandCodes.ModReadCoilStatus:
					commandDataBase = new Commands.Answers.ModReadCoilStatus();
					break;
				case CommandCodes.ModReadHoldingRegisters:
					commandDataBase = new Commands.Answers.ModReadHoldingRegisters();
					break;
				case CommandCodes.ModReadInputRegisters:
					commandDataBase = new Commands.Answers.ModReadInputRegisters();
					break;
				case CommandCodes.ModReadInputStatus:
					commandDataBase = new Commands.Answers.ModReadInputStatus();
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			commandDataBase.Decode(encodedData);
			return commandDataBase;
		}

		/// <summary>
		/// The request counterpart of the response factory: the same codes map to the Requests
		/// classes.
		/// </summary>
		protected CommandDataBase DecodeRequestData(CommandCodes cmd, Byte[] encodedData)
		{
			CommandDataBase commandDataBase;

			switch (cmd)
			{
				case CommandCodes.ModForceMultipleCoils:
					commandDataBase = new Commands.Requests.ModForceMultipleCoils();
					break;
				case CommandCodes.ModForceSingleCoil:
					commandDataBase = new Commands.Requests.ModForceSingleCoil();
					break;
				case CommandCodes.ModPresentMultipleRegisters:
					commandDataBase = new Commands.Requests.ModPresetMultipleRegisters();
					break;
				case CommandCodes.ModPresentSingleRegister:
					commandDataBase = new Commands.Requests.ModPresetSingleRegister();
					break;
				case CommandCodes.ModReadCoilStatus:
					commandDataBase = new Commands.Requests.ModReadCoilStatus();
					break;
				case CommandCodes.ModReadHoldingRegisters:
					commandDataBase = new Commands.Requests.ModReadHoldingRegisters();
					break;
				case CommandCodes.ModReadInputRegisters:
					commandDataBase = new Commands.Requests.ModReadInputRegisters();
					break;
				case CommandCodes.ModReadInputStatus:
					commandDataBase = new Commands.Requests.ModReadInputStatus();
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			commandDataBase.Decode(encodedData);
			return commandDataBase;
		}

		protected override void OnDecode(Byte[] encodedData)
		{
			if (encodedData == null)
				throw new ArgumentNullException("encodedData");

			// chcek sume

			if (!new Crc16Modbus().CheckCrc(encodedData))
				throw new FormatException("Invalid CRC");

			// command cmd

			var cmd = encodedData[1];

			// A code above 0x50 is treated as an error reply. Byte 2 becomes Status, and XOR with
			// 0x80 recovers the original code, so 0x83 becomes 0x03.
			if (cmd > 0x50)
			{
				this.Status = (StatusCodes)encodedData[2];
				cmd = (Byte)(cmd ^ 0x80);
			}
			
			// The command object receives the full frame, CRC included, and parses it from offset
			// 0.
			CommandData = IsResponse ? DecodeResponseData((CommandCodes)cmd, encodedData) : DecodeRequestData((CommandCodes)cmd, encodedData);

			// exception

			if (CommandData.HasError && CommandData != null)
				throw new Exception("CommandData has error", CommandData.Exception);
		}

		protected override Byte[] OnEncode()
		{
			// The command encodes itself first, and if HasError is then set, its Exception is
			// rethrown as the inner exception.
			CommandData.Encode();

			if(CommandData.HasError)
				throw new Exception("CommandData has error", CommandData.Exception);

			// These type checks run after encoding, so a command of a mismatched type still
			// encodes before the frame rejects it.
			if (CommandData.IsRequest && !(CommandData is CommandDataRequest<CommandCodes> ))
				throw new Exception("commandData is null");

			if (!CommandData.IsRequest && !(CommandData is CommandDataResponse<CommandCodes, StatusCodes>) && !(CommandData is ErrorCommand))
				throw new Exception("commandData is null");

			return CommandData.EncodedData;
		}

	}
}
