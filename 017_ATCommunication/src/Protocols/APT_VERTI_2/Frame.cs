namespace AT.Communication.Protocols.APT_VERTI_2
{
	using System;
	using System.Linq;
	using Checksum;
	using Apt.Utils.Checksum;
	using CommandsData;
	using Apt.Utils.Conversion;
	using Frames;

	/// <summary>
	/// Class representing AT device communication protocol.
	/// </summary>
	public class Frame : FrameBase
	{
		/// <summary>
		/// Constructor for new frame.
		/// </summary>
		public Frame() { }

		/// <summary>
		/// Constructor for received frame.
		/// </summary>
		/// <param name="encodedData">Frame data.</param>
		public Frame( byte[] encodedData )
		{
			Decode( encodedData );
		}

		/// <summary>
		/// Constructor for request.
		/// </summary>
		/// <param name="command">Frame command data.</param>
		public Frame( CommandDataRequest< CommandCodes > command )
		{
			CommandData = command;
			Encode();
		}

		/// <summary>
		/// Constructor for response.
		/// </summary>
		/// <param name="answer">Frame command data.</param>
		public Frame( CommandDataResponse< CommandCodes, StatusCodes > answer )
		{
			CommandData = answer;
			Encode();
		}

		/// <summary>
		/// Decodes byte array.
		/// </summary>
		/// <param name="encodedData">Encoded data.</param>
		protected override void OnDecode( byte[] encodedData )
		{
			if ( encodedData == null )
			{
				throw new ArgumentNullException( "encodedData" );
			}

			// Minimum frame is 4 bytes: byte 0, command code at byte 1 and a two-byte CRC at the
			// end. The payload lies between them and may be empty. Byte 0 is not read here, and
			// OnEncode leaves it zero.
			if ( encodedData.Length < 4 )
			{
				throw new ArgumentOutOfRangeException( "encodedData" );
			}

			// The CRC is checked before any field is read, so a corrupt frame never reaches a
			// command decoder.
			if ( !new Crc16().CheckCrc( encodedData ) )
			{
				throw new FormatException( "Invalid CRC" );
			}

			// Decoding data.
			var commandCode = encodedData[ 1 ];
			// Payload starts at index 2 and drops the 4 framing bytes. Example: a 10-byte frame
			// gives a 6-byte payload.
			var data = encodedData.GetSubArray( 2, encodedData.Length - 4 );
			// Bit 7 of the code marks an answer and is cleared before the cast, so requests and
			// answers share CommandCodes values. Example: 0x82 decodes as the answer for code
			// 0x02.
			CommandData = IsAnswerCode( commandCode )
				? DecodeAnswer( ( CommandCodes )( commandCode & ~( 1 << 7 ) ), data )
				: DecodeCommand( ( CommandCodes )commandCode, data );
		}

		/// <summary>
		/// Encodes data from properties into byte array.
		/// </summary>
		/// <returns>Byte array containing encoded data.</returns>
		protected override byte[] OnEncode()
		{
			if ( CommandData == null )
			{
				throw new InvalidOperationException( "No command data." );
			}

			// Ensure, that frame is encoded.
			if ( CommandData.EncodedData == null )
			{
				// Existing EncodedData is reused. Encoding runs only when nothing has been encoded
				// yet.
				CommandData.Encode();
			}

			// EncodedData stays null when encoding failed, so a second check is needed after
			// Encode.
			if ( CommandData.EncodedData == null )
			{
				throw new InvalidOperationException( "Command data has error.", CommandData.Exception );
			}

			// Encoding data.
			var result = new byte[ CommandData.EncodedData.Length + 4 ];

			// Adding command code.
			var commandData = CommandData as CommandDataRequest< CommandCodes >;
			// The result has 4 extra bytes: byte 0 zero, code at byte 1, payload from byte 2, and
			// a CRC in the last two bytes over all preceding bytes. Command data of any other type
			// leaves the code byte zero.
			if ( commandData != null )
			{
				result[ 1 ] = ( byte )commandData.Code;
			}
			else
			{
				var answerData = CommandData as CommandDataResponse< CommandCodes, StatusCodes >;
				if ( answerData != null )
				{
					// Sets bit 7 to mark an answer, the inverse of the masking in OnDecode.
					result[ 1 ] = ( byte )( ( byte )answerData.Code | ( 1 << 7 ) );
				}
			}

			// Add data.
			Array.Copy( CommandData.EncodedData, 0, result, 2, CommandData.EncodedData.Length );

			// Adding CRC.
			Array.Copy( new Crc16().CalculateCrc( result, 0, result.Length - 2 ), 0, result, result.Length - 2, 2 );

			return result;
		}

		/// <summary>
		/// Decodes command with data.
		/// </summary>
		/// <param name="commandCode">Command code.</param>
		/// <param name="data">Command data.</param>
		/// <returns>Decoded command data.</returns>
		private static CommandDataBase DecodeCommand( CommandCodes commandCode, byte[] data )
		{
			// A new command code needs a case here and in DecodeAnswer. Otherwise decoding throws
			// ArgumentOutOfRangeException.
			switch ( commandCode )
			{
				case CommandCodes.WriteRegisters:
					return new Commands.Commands.WriteRegisters( data );

				case CommandCodes.ReadRegisters:
					return new Commands.Commands.ReadRegisters( data );

				case CommandCodes.SetServer:
					return new Commands.Commands.SetServer( data );

				case CommandCodes.Disconnect:
					return new Commands.Commands.Disconnect( data );

				case CommandCodes.UpdateFirmware:
					return new Commands.Commands.UpdateFirmware( data );

				default:
					throw new ArgumentOutOfRangeException( "commandCode", commandCode, "Command code not supported." );
			}
		}

		/// <summary>
		/// Decodes answer with data.
		/// </summary>
		/// <param name="commandCode">Command code.</param>
		/// <param name="data">Answer data.</param>
		/// <returns>Decoded answer data.</returns>
		private static CommandDataBase DecodeAnswer( CommandCodes commandCode, byte[] data )
		{
			// The code arrives with bit 7 already cleared.
			switch ( commandCode )
			{
				case CommandCodes.WriteRegisters:
					return new Commands.Answers.WriteRegisters( data );

				case CommandCodes.ReadRegisters:
					return new Commands.Answers.ReadRegisters( data );

				case CommandCodes.SetServer:
					return new Commands.Answers.SetServer( data );

				case CommandCodes.Disconnect:
					return new Commands.Answers.Disconnect( data );

				case CommandCodes.UpdateFirmware:
					return new Commands.Answers.UpdateFirmware( data );

				default:
					throw new ArgumentOutOfRangeException( "commandCode", commandCode, "Command code not supported." );
			}
		}

		/// <summary>
		/// Checks if frame is ansewr or request.
		/// </summary>
		/// <param name="commandCode">Response byte.</param>
		/// <returns>Is response.</returns>
		private static bool IsAnswerCode( byte commandCode )
		{
			// Example: 0x85 is an answer and 0x05 is a request.
			return ( commandCode & ( 1 << 7 ) ) > 0;
		}
	}
}
