namespace AT.Communication.Protocols.APT_VERTI_2.Commands.Answers
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Devices.Tcp.APT_VERTI_2;
	using Exceptions;
	using Registers;
	using Registers.Coders;

	/// <summary>
	/// Class representing read registers command.
	/// </summary>
	public class ReadRegisters : AnswerBase
	{
		#region Constructors

		/// <summary>
		/// Constructor for new answer.
		/// </summary>
		public ReadRegisters() { }

		/// <summary>
		/// Constructor for received answer.
		/// </summary>
		/// <param name="encodedData">Encoded answer data.</param>
		public ReadRegisters( byte[] encodedData ) : base( encodedData )
		{
		}

		/// <summary>
		/// Constructor for just sent answer.
		/// </summary>
		/// <param name="statusCode">Status code.</param>
		/// <param name="registers">Invalid registers.</param>
		public ReadRegisters( StatusCodes statusCode, ICollection< IRegister > registers )
		{
			// Both properties must be set before Encode, since OnEncode reads them.
			StatusCode = statusCode;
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
			get { return CommandCodes.ReadRegisters; }
		}

		/// <summary>
		/// Invalid registers.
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
			if ( encodedData == null )
			{
				throw new ArgumentNullException( "encodedData" );
			}

			if ( encodedData.Length == 0 )
			{
				throw new ArgumentOutOfRangeException( "encodedData" );
			}

			// Byte 0 is the status. Registers are decoded from offset 1.
			StatusCode = ( StatusCodes )encodedData[ 0 ];

			var container = new Devices.Tcp.APT_VERTI_2.RegistersCollection();
			var coder = new RegisterCoderWithLength( false );
			coder.Decode( container, encodedData, 1 );
			// Registers is assigned before the error check, so it stays set when the exception
			// below is thrown.
			Registers = container.GetReadRegisters( true ).ToArray();
			if ( coder.HasRegistersWithErrors )
			{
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
			// The size is the status byte plus the coder's length. Null Registers gives a one-byte
			// payload.
			var result = new byte[ 1 + ( Registers != null ? coder.GetEncodedDataLength( Registers ) : 0 ) ];
			result[ 0 ] = ( byte )StatusCode;
			// Registers are written right after the status byte.
			coder.Encode( Registers, result, 1 );
			if ( coder.HasRegistersWithErrors )
			{
				// Only the first failing register's error is reported.
				throw new AtException( AtErrorCodes.RegisterHasError, coder.RegistersWithErrors[ 0 ].Error );
			}

			return result;
		}

		#endregion
	}
}
