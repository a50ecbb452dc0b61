/*
 * Converts between raw APT VERTI 1 frames and command data objects. A frame is one code byte, then
 * the command's encoded payload, then two CRC-16 bytes computed over everything before them. Bit 7
 * of the code byte marks a response. Decoding checks the length and CRC, strips bit 7 and passes
 * the code to the matching request or response class, which parses the payload. Encoding first has
 * CommandData encode itself, then wraps its bytes with the code byte and the CRC.
 */
namespace AT.Communication.Protocols.APT_VERTI_1
{
	using System;
	using System.Linq;
	using Checksum;
	using Apt.Utils.Checksum;
	using CommandsData;
	using Apt.Utils.Conversion;
	using Frames;

	/// <summary>
	/// Class representing APT VERTI 1 frame.
	/// </summary>
	public class Frame : FrameBase
	{
		#region Constructors

		/// <summary>
		/// Constructor for new frame.
		/// </summary>
		public Frame()
		{
		}

		/// <summary>
		/// Constructor for received frame.
		/// </summary>
		/// <param name="encodedData">Encoded frame bytes.</param>
		public Frame( byte[] encodedData )
		{
			// Decoding sets CommandData from the frame bytes; OnDecode below rejects short frames,
			// a bad CRC and unknown codes.
			Decode( encodedData );
		}

		/// <summary>
		/// Constructor for new frame with command data.
		/// </summary>
		/// <param name="commandData">Command data to encode.</param>
		public Frame( CommandDataBase commandData )
		{
			// CommandData must be set before Encode, because OnEncode reads it and throws when it
			// is null.
			CommandData = commandData;
			Encode();
		}

		#endregion

		#region Private methods

		private static bool IsResponse( byte command )
		{
			// A code byte of 0x80 or above has bit 7 set and marks a response; e.g. 0x81 is the
			// response to code 0x01, while 0x01 itself is the request.
			return command >= 0x80;
		}

		/// <summary>
		/// Maps a response code, already stripped of bit 7, to the response class that parses the
		/// payload. SnifferResult, the Na1 codes and ReportEvent appear only here, so DecodeCommand
		/// rejects them when they arrive as requests.
		/// </summary>
		private CommandDataBase DecodeResponse( CommandCodes commandCode, byte[] encodedData )
		{
			switch ( commandCode )
			{
				case CommandCodes.ReadRegister:
					return new Commands.Responses.ReadRegister( encodedData );

				case CommandCodes.WriteRegister:
					return new Commands.Responses.WriteRegister( encodedData );

				case CommandCodes.ClearRegister:
					return new Commands.Responses.ClearRegister( encodedData );

				case CommandCodes.DeviceControl:
					return new Commands.Responses.DeviceControl( encodedData );

				case CommandCodes.SnifferControl:
					return new Commands.Responses.SnifferControl( encodedData );

				case CommandCodes.SnifferResult:
					return new Commands.Responses.SnifferResult( encodedData );

				case CommandCodes.TaskListAdd:
					return new Commands.Responses.TaskListAdd( encodedData );

				case CommandCodes.TaskListRemove:
					return new Commands.Responses.TaskListRemove( encodedData );

				case CommandCodes.TaskListClear:
					return new Commands.Responses.TaskListClear( encodedData );

				case CommandCodes.TaskListStatus:
					return new Commands.Responses.TaskListStatus( encodedData );

				case CommandCodes.Na1UploadImage:
					return new Commands.Responses.Na1UploadImage( encodedData );

				case CommandCodes.Na1VerifyImage:
					return new Commands.Responses.Na1VerifyImage( encodedData );

				case CommandCodes.Na1ForceProgramming:
					return new Commands.Responses.Na1ForceProgramming( encodedData );

				case CommandCodes.Na1AbortProgramming:
					return new Commands.Responses.Na1AbortProgramming( encodedData );

				case CommandCodes.Na1ProgrammingProgress:
					return new Commands.Responses.Na1ProgrammingProgress( encodedData );

				case CommandCodes.SyncTimestamps:
					return new Commands.Responses.SyncTimestamps( encodedData );

				case CommandCodes.ReportEvent:
					return new Commands.Responses.ReportEvent( encodedData );

				case CommandCodes.EnterBootload:
					return new Commands.Responses.EnterBootload( encodedData );

				// Any code without a response class, including unknown values cast straight from
				// the wire byte, ends here.
				default:
					throw new ArgumentException( "Invalid command code", "encodedData" );
			}
		}

		/// <summary>
		/// Request-side counterpart of DecodeResponse, covering only the codes that can arrive as
		/// requests.
		/// </summary>
		private CommandDataBase DecodeCommand( CommandCodes commandCode, byte[] encodedData )
		{
			switch ( commandCode )
			{
				case CommandCodes.ReadRegister:
					return new Commands.Commands.ReadRegister( encodedData );

				case CommandCodes.WriteRegister:
					return new Commands.Commands.WriteRegister( encodedData );

				case CommandCodes.ClearRegister:
					return new Commands.Commands.ClearRegister( encodedData );

				case CommandCodes.DeviceControl:
					return new Commands.Commands.DeviceControl( encodedData );

				case CommandCodes.SnifferControl:
					return new Commands.Commands.SnifferControl( encodedData );

				case CommandCodes.TaskListAdd:
					return new Commands.Commands.TaskListAdd( encodedData );

				case CommandCodes.TaskListRemove:
					return new Commands.Commands.TaskListRemove( encodedData );

				case CommandCodes.TaskListClear:
					return new Commands.Commands.TaskListClear( encodedData );

				case CommandCodes.TaskListStatus:
					return new Commands.Commands.TaskListStatus( encodedData );

				case CommandCodes.SyncTimestamps:
					return new Commands.Commands.SyncTimestamps( encodedData );

				case CommandCodes.EnterBootload:
					return new Commands.Commands.EnterBootload( encodedData );

				default:
					throw new ArgumentException( "Invalid command code", "encodedData" );
			}
		}

		#endregion

		#region Base class implementation

		/// <summary>
		/// Decodes frame from byte array.
		/// </summary>
		/// <param name="encodedData">Encoded frame bytes.</param>
		protected override void OnDecode( byte[] encodedData )
		{
			if ( encodedData == null )
			{
				throw new ArgumentNullException( "encodedData" );
			}

			// Three bytes is the smallest frame: a code byte and the two CRC bytes around an empty
			// payload.
			if ( encodedData.Length < 3 )
			{
				throw new ArgumentOutOfRangeException( "encodedData" );
			}

			// Control CRC.
			if ( !new Crc16().CheckCrc( encodedData ) )
			{
				throw new ArgumentException( "Invalid CRC", "encodedData" );
			}

			// The CRC is verified before this byte is read, so a corrupted code never reaches the
			// dispatch.
			var command = encodedData[ 0 ];
			if ( IsResponse( command ) )
			{
				// Clearing bit 7 yields the shared command code. The payload is the bytes between
				// the code byte and the two CRC bytes, e.g. 4 payload bytes from a 7-byte frame.
				CommandData = DecodeResponse( ( CommandCodes )( command & ~( 1 << 7 ) ),
					encodedData.GetSubArray( 1, encodedData.Length - 3 ) );
			}
			else
			{
				CommandData = DecodeCommand( ( CommandCodes )command, encodedData.GetSubArray( 1, encodedData.Length - 3 ) );
			}
		}

		/// <summary>
		/// Encodes frame to byte array.
		/// </summary>
		/// <returns>Encoded frame byte array.</returns>
		protected override byte[] OnEncode()
		{
			if ( CommandData == null )
			{
				throw new InvalidOperationException( "CommandData is null" );
			}

			// The payload is re-encoded on every frame encode, so it reflects the current
			// CommandData properties; the check below turns a recorded error into an exception
			// that carries it.
			CommandData.Encode();
			if ( CommandData.HasError )
			{
				throw new InvalidOperationException( "Unable to encode command", CommandData.Exception );
			}

			// Three extra bytes hold the code and the two CRC bytes, e.g. a 4-byte payload gives a
			// 7-byte frame.
			var result = new byte[ CommandData.EncodedData.Length + 3 ];

			if ( CommandData.IsRequest )
			{
				result[ 0 ] = ( byte )( CommandData as Commands.Commands.CommandBase ).Code;
			}
			else
			{
				// Responses carry their code with bit 7 set, matching IsResponse on the receiving
				// side.
				result[ 0 ] = ( byte )( ( byte )( CommandData as Commands.Responses.ResponseBase ).Code | ( 1 << 7 ) );
			}

			CommandData.EncodedData.CopyTo( result, 1 );
			// The CRC covers the code byte and the payload, which is every byte except the last
			// two, and is written into those last two bytes, mirroring the check in OnDecode.
			new Crc16().CalculateCrc( result, 0, result.Length - 2 ).CopyTo( result, result.Length - 2 );

			return result;
		}

		#endregion
	}
}
