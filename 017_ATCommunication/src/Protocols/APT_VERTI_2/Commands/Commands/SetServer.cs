namespace AT.Communication.Protocols.APT_VERTI_2.Commands.Commands
{
	using System;
	using CommandsData;
	using Apt.Utils.Conversion;
	using Enums;

	/// <summary>
	/// Class representing set server command.
	/// </summary>
	public class SetServer : CommandDataRequest< CommandCodes >
	{
		#region Properties

		/// <summary>
		/// Command code.
		/// </summary>
		public override CommandCodes Code
		{
			get { return CommandCodes.SetServer; }
		}

		/// <summary>
		/// Server address.
		/// </summary>
		public string ServerAddress { get; private set; }

		/// <summary>
		/// Server number.
		/// </summary>
		public ServerNumbers ServerNumber { get; private set; }

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor for new command.
		/// </summary>
		public SetServer() { }

		/// <summary>
		/// Constructor for received command.
		/// </summary>
		/// <param name="encodedData">Encoded command data.</param>
		public SetServer( byte[] encodedData )
		{
			Decode( encodedData );
		}

		/// <summary>
		/// Constructor for request.
		/// </summary>
		/// <param name="serverNumber">Server number.</param>
		/// <param name="serverAddress">Server address.</param>
		public SetServer( ServerNumbers serverNumber, string serverAddress )
		{
			ServerNumber = serverNumber;
			ServerAddress = serverAddress;
			Encode();
		}

		#endregion

		#region Private methods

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

			if ( encodedData.Length < 1 )
			{
				throw new ArgumentOutOfRangeException( "encodedData" );
			}

			// The search starts at index 1 because byte 0 is the server number, which may itself
			// be zero.
			var endStringIndex = Array.IndexOf( encodedData, ( byte )0, 1 );
			if ( endStringIndex < 0 )
			{
				throw new FormatException( "No 0 at the end of a string" );
			}

			// Payload layout is the server number byte, then ASCII address bytes, then a zero
			// terminator. Bytes after the first terminator are ignored.
			ServerNumber = ( ServerNumbers )encodedData[ 0 ];
			// Length endStringIndex - 1 excludes the number byte and the terminator. Example: 01
			// 'h' ':' '8' '0' 00 gives address "h:80".
			ServerAddress = BitConverterExtension.ToAsciiString( encodedData, 1, endStringIndex - 1 );

			// The server number must be a value defined in ServerNumbers.
			if ( !Enum.IsDefined( ServerNumber.GetType(), ServerNumber ) )
			{
				throw new ArgumentOutOfRangeException( "encodedData", "Invalid server number" );
			}

			CheckAddressFormat();
		}

		/// <summary>
		/// Encodes data from properties into byte array.
		/// </summary>
		/// <returns>Byte array containing encoded data.</returns>
		protected override byte[] OnEncode()
		{
			// A request needs a defined server number, a non-empty address and a valid address
			// format.
			if ( !Enum.IsDefined( ServerNumber.GetType(), ServerNumber ) )
			{
				throw new InvalidOperationException( "Invalid server number" );
			}

			if ( string.IsNullOrEmpty( ServerAddress ) )
			{
				throw new InvalidOperationException( "Server address missing" );
			}

			CheckAddressFormat();

			// Adds one byte for the server number and one for the terminator, which stays zero
			// from allocation. Example: "h:80" gives 6 bytes.
			var result = new byte[ ServerAddress.Length + 2 ];
			result[ 0 ] = ( byte )ServerNumber;
			BitConverterExtension.GetBytes( ServerAddress, 0, ServerAddress.Length, result, 1 );
			return result;
		}

		/// <summary>
		/// Checks, if Address is in a format: xxx.yyy.zzz.www:port, where xxx.yyy.zzz.www is IP (or host name), and port is numeric value.
		/// </summary>
		private void CheckAddressFormat()
		{
			uint port;
			var endHostIndex = ServerAddress.IndexOf( ':' );
			if ( endHostIndex <= 0 ||
				 endHostIndex == ServerAddress.Length - 1 ||
				 Uri.CheckHostName( ServerAddress.Substring( 0, endHostIndex ) ) == UriHostNameType.Unknown ||
				 !uint.TryParse( ServerAddress.Substring( endHostIndex + 1 ), out port ) )
			{
				throw new FormatException( "Invalid address format" );
			}
		}

		#endregion
	}
}
