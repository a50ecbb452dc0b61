/*
 * Danfoss frame that wraps a single request or answer and tells the two apart on decode. The frame
 * adds no bytes of its own: encoding returns the command's own bytes with their Crc8. Decoding
 * checks that CRC and uses the first byte to choose response or request. It takes the command code
 * from byte 1 or byte 0 and lets the matching command class decode the same full buffer.
 */
using System;
using System.Linq;
using AT.Checksum;
using Apt.Utils.Checksum;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Protocols.Frames;
using Answers = AT.Communication.Protocols.Danfoss.Commands.Answers;
using Requests = AT.Communication.Protocols.Danfoss.Commands.Requests;

namespace AT.Communication.Protocols.Danfoss
{
	public class Frame : FrameBase
	{
		#region Public properties
		/// <summary>
		/// Encoded on decoded data
		/// </summary>
		public CommandDataBase CommandData { get; set; }

		/// <summary>
		/// Is response received
		/// </summary>
		public bool IsResponse { get; private set; }

		/// <summary>
		/// Status from response
		/// </summary>
		public StatusCodes? Status { get; protected set; }
		#endregion

		#region Construtors
		/// <summary>
		/// Decode constructor
		/// </summary>
		/// <param name="encodedData"></param>
		public Frame(Byte[] encodedData)
		{
			Decode(encodedData);
		}

		/// <summary>
		/// Construct request frame on Master side
		/// </summary>
		public Frame(CommandDataRequest<CommandCodes> request)
		{
			// IsResponse is set by which constructor is used, not read from the data.
			CommandData = request;
			IsResponse = false;
			Encode();
		}

		/// <summary>
		/// Construct response frame on Slave side
		/// </summary>
		public Frame(CommandDataResponse<CommandCodes, StatusCodes> response)
		{
			CommandData = response;
			IsResponse = true;
			Encode();
		}
		#endregion

		#region Protected methods
		/// <summary>
		/// Only the status reaches the constructor; Data and the other fields come from the
		/// command's own Decode of the full frame, CRC included.
		/// </summary>
		protected CommandDataBase DecodeResponseData(CommandCodes cmd, Byte[] encodedData, StatusCodes status)
		{
			CommandDataBase commandData;
			switch (cmd)
			{
				case CommandCodes.DanfossCmdEepromRead16Bit:
					commandData = new Answers.DanfossCmdEepromRead16Bit(status);
					break;
				case CommandCodes.DanfossCmdEepromWrite16Bit:
					commandData = new Answers.DanfossCmdEepromWrite16Bit(status);
					break;
				case CommandCodes.DanfossCmdEepromWriteHighByte:
					commandData = new Answers.DanfossCmdEepromWriteHighByte(status);
					break;
				case CommandCodes.DanfossCmdEepromWriteLowByte:
					commandData = new Answers.DanfossCmdEepromWriteLowByte(status);
					break;
				case CommandCodes.DanfossCmdRamRead16Bit:
					commandData = new Answers.DanfossCmdRamRead16Bit(status);
					break;
				case CommandCodes.DanfossCmdRamWrite16Bit:
					commandData = new Answers.DanfossCmdRamWrite16Bit(status);
					break;
				case CommandCodes.DanfossCmdRamWriteHighByte:
					commandData = new Answers.DanfossCmdRamWriteHighByte(status);
					break;
				case CommandCodes.DanfossCmdRamWriteLowByte:
					commandData = new Answers.DanfossCmdRamWriteLowByte(status);
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			commandData.Decode(encodedData);
			return commandData;
		}

		/// <summary>
		/// Requests are created empty and take their address and value from the buffer; an unknown
		/// code throws ArgumentOutOfRangeException.
		/// </summary>
		protected CommandDataBase DecodeRequestData(CommandCodes cmd, Byte[] encodedData)
		{
			CommandDataBase commandData;
			switch (cmd)
			{
				case CommandCodes.DanfossCmdEepromRead16Bit:
					commandData = new Requests.DanfossCmdEepromRead16Bit();
					break;
				case CommandCodes.DanfossCmdEepromWrite16Bit:
					commandData = new Requests.DanfossCmdEepromWrite16Bit();
					break;
				case CommandCodes.DanfossCmdEepromWriteHighByte:
					commandData = new Requests.DanfossCmdEepromWriteHighByte();
					break;
				case CommandCodes.DanfossCmdEepromWriteLowByte:
					commandData = new Requests.DanfossCmdEepromWriteLowByte();
					break;
				case CommandCodes.DanfossCmdRamRead16Bit:
					commandData = new Requests.DanfossCmdRamRead16Bit();
					break;
				case CommandCodes.DanfossCmdRamWrite16Bit:
					commandData = new Requests.DanfossCmdRamWrite16Bit();
					break;
				case CommandCodes.DanfossCmdRamWriteHighByte:
					commandData = new Requests.DanfossCmdRamWriteHighByte();
					break;
				case CommandCodes.DanfossCmdRamWriteLowByte:
					commandData = new Requests.DanfossCmdRamWriteLowByte();
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			commandData.Decode(encodedData);
			return commandData;
		}

		/// <summary>
		/// Raw status bytes are matched one by one rather than cast, so any other byte returns null
		/// and the frame is treated as a request. Example: 0x20 gives NonExistingCircuit, and 0x00
		/// gives UnknownValue, so a frame that starts with 0x00 is read as a response.
		/// </summary>
		protected StatusCodes? CheckStatusCode(Byte code)
		{
			StatusCodes? status = null;
			switch (code)
			{
				case 0x02:
					status = StatusCodes.AnswerFromRequest;
					break;
				case 0xF0:
					status = StatusCodes.CommunicationError;
					break;
				case 0x10:
					status = StatusCodes.InvalidDate;
					break;
				case 0x20:
					status = StatusCodes.NonExistingCircuit;
					break;
				case 0x30:
					status = StatusCodes.NonExistingMode;
					break;
				case 0x40:
					status = StatusCodes.NonExistingPort;
					break;
				case 0x00:
					status = StatusCodes.UnknownValue;
					break;
			}

			return status;
		}
		#endregion

		#region Protected overriden functions
		protected override void OnDecode(byte[] encodedData)
		{
			if (encodedData == null)
			{
				throw new ArgumentNullException("encodedData");
			}

			IChecksum crcAlgoritm = new Crc8();
			// The CRC is checked over the whole buffer here, and again by the command's own
			// decode.
			if (crcAlgoritm.CheckCrc(encodedData) == false)
			{
				throw new FormatException("Invalid CRC");
			}

			// A recognized status byte means a response with the command code in byte 1; otherwise
			// byte 0 is the command code of a request.
			var status = CheckStatusCode(encodedData[0]);
			byte cmdByte;
			if (status != null)
			{
				// response otherwise request
				IsResponse = true;
				Status = status;
				cmdByte = encodedData[1];
			}
			else
			{
				IsResponse = false;
				cmdByte = encodedData[0];
			}

			// The cast of status is reached only on the response branch, where status is not null.
			CommandData = IsResponse ? DecodeResponseData((CommandCodes)cmdByte, encodedData, (StatusCodes)status) : DecodeRequestData((CommandCodes)cmdByte, encodedData);

			// Errors the command recorded while decoding surface here as an exception, with the
			// command's Exception as the inner exception.
			if (CommandData.HasError && CommandData != null)
			{
				throw new Exception("CommandData has error", CommandData.Exception);
			}
		}

		protected override byte[] OnEncode()
		{
			// The command encodes itself first; its EncodedData, Crc8 included, is returned as the
			// whole frame.
			CommandData.Encode();

			if (CommandData.HasError)
			{
				throw new Exception("CommandData has error", CommandData.Exception);
			}

			// IsRequest must agree with the command's actual base type, request or response, or
			// encoding throws.
			if (CommandData.IsRequest)
			{
				var request = CommandData as CommandDataRequest<CommandCodes>;
				if (request == null)
				{
					throw new Exception("commandData is null");
				}
			}
			else
			{
				var response = CommandData as CommandDataResponse<CommandCodes, StatusCodes>;
				if (response == null)
				{
					throw new Exception("commandData is null");
				}
			}

			return CommandData.EncodedData;
		}
		#endregion
	}
}
