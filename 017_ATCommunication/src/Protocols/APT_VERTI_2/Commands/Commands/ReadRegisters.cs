namespace AT.Communication.Protocols.APT_VERTI_2.Commands.Commands
{
	using System;
	using CommandsData;
	using Apt.Utils.Conversion;
	using Devices.Tcp.APT_VERTI_2;

	/// <summary>
	/// Class representing read registers command.
	/// </summary>
	public class ReadRegisters : CommandDataRequest< CommandCodes >
	{
		#region Constructors

		/// <summary>
		/// Constructor for new command.
		/// </summary>
		public ReadRegisters() { }

		/// <summary>
		/// Constructor for received command.
		/// </summary>
		/// <param name="encodedData">Encoded command data.</param>
		public ReadRegisters( byte[] encodedData )
		{
			Decode( encodedData );
		}

		/// <summary>
		/// Constructor for request.
		/// </summary>
		/// <param name="registersToRead">Registers to read.</param>
		public ReadRegisters( RegisterCodes[] registersToRead )
		{
			RegistersToRead = registersToRead;
			Encode();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Command code.
		/// </summary>
		public override CommandCodes Code
		{
			get { return CommandCodes.ReadRegisters; }
		}

		/// <summary>
		/// Registers to read.
		/// </summary>
		public RegisterCodes[] RegistersToRead { get; private set; }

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

			// The payload is one byte per register code. An empty payload gives an empty array,
			// not null.
			var registersToRead = new RegisterCodes[ encodedData.Length ];
			for ( var i = 0; i < registersToRead.Length; i++ )
			{
				// Bytes are cast as they are, so values not named in RegisterCodes pass through.
				registersToRead[ i ] = ( RegisterCodes )encodedData[ i ];
			}

			RegistersToRead = registersToRead;
		}

		/// <summary>
		/// Encodes data from properties into byte array.
		/// </summary>
		/// <returns>Byte array containing encoded data.</returns>
		protected override byte[] OnEncode()
		{
			if ( RegistersToRead == null )
			{
				// A null register list encodes as an empty payload instead of throwing.
				return ArrayExtension.Empty;
			}

			var result = new byte[ RegistersToRead.Length ];
			for ( var i = 0; i < result.Length; i++ )
			{
				// Each code is cast to a single byte. Example: codes 3 and 7 give bytes 03 07.
				result[ i ] = ( byte )RegistersToRead[ i ];
			}

			return result;
		}

		#endregion
	}
}
