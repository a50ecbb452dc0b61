namespace AT.Communication.Protocols.APT_VERTI_2.Commands.Commands
{
	using System;
	using System.Collections.Generic;
	using CommandsData;
	using Devices.Tcp.APT_VERTI_2;
	using Exceptions;
	using Registers;
	using Registers.Coders;

	/// <summary>
	/// Class representing write registers command.
	/// </summary>
	public class WriteRegisters : CommandDataRequest< CommandCodes >
	{
		#region Constructors

		/// <summary>
		/// Constructor for new command.
		/// </summary>
		public WriteRegisters() { }

		/// <summary>
		/// Constructor for received command.
		/// </summary>
		/// <param name="encodedData">Encoded command data.</param>
		public WriteRegisters( byte[] encodedData )
		{
			Decode( encodedData );
		}

		/// <summary>
		/// Constructor for request.
		/// </summary>
		/// <param name="registers">Registers to write.</param>
		public WriteRegisters( ICollection< IRegister > registers )
		{
			Registers = registers;
			Encode();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Command code.
		/// </summary>
		public override CommandCodes Code
		{
			get { return CommandCodes.WriteRegisters; }
		}

		/// <summary>
		/// Registers to write.
		/// </summary>
		public ICollection< IRegister > Registers { get; private set; }

		#endregion

		#region Private methods

		/// <summary>
		/// Decodes byte array.
		/// </summary>
		/// <param name="encodedData">Encoded data.</param>
		protected override void OnDecode( byte[] encodedData )
		{
			var container = new Devices.Tcp.APT_VERTI_2.RegistersCollection();
			// The decoder uses false and the encoder uses true for the coder flag, so the two must
			// stay paired.
			var coder = new RegisterCoderWithLength( false );
			coder.Decode( container, encodedData );
			// Registers is assigned before the error check, so the decoded registers remain on the
			// instance when the exception below is thrown.
			Registers = container.GetReadRegisters( true ).ToArray();
			if ( coder.HasRegistersWithErrors )
			{
				// Only the first failing register's error is reported, wrapped as
				// RegisterHasError.
				throw new AtException( AtErrorCodes.RegisterHasError, coder.RegistersWithErrors[ 0 ].Error );
			}
		}

		/// <summary>
		/// Encodes data from properties into byte array.
		/// </summary>
		/// <returns>Byte array containing encoded data.</returns>
		protected override byte[] OnEncode()
		{
			var coder = new RegisterCoderWithLength( true );
			// The coder encodes all registers first and reports errors afterwards. On error the
			// encoded bytes are discarded by the throw.
			var result = coder.Encode( Registers );
			if ( coder.HasRegistersWithErrors )
			{
				throw new AtException( AtErrorCodes.RegisterHasError, coder.RegistersWithErrors[ 0 ].Error );
			}

			return result;
		}

		#endregion
	}
}
