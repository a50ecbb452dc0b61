namespace AT.Communication.Protocols.APT_VERTI_2.Commands.Answers
{
	using System;
	using Apt.Utils.Conversion;
	using Devices.Tcp.APT_VERTI_2;

	/// <summary>
	/// Class representing write registers command.
	/// </summary>
	public class WriteRegisters : AnswerBase
	{
		#region Constructors

		/// <summary>
		/// Constructor for new answer.
		/// </summary>
		public WriteRegisters() { }

		/// <summary>
		/// Constructor for received answer.
		/// </summary>
		/// <param name="encodedData">Encoded answer data.</param>
		public WriteRegisters( byte[] encodedData ) : base( encodedData )
		{
		}

		/// <summary>
		/// Constructor for just sent answer.
		/// </summary>
		/// <param name="statusCode">Status code.</param>
		/// <param name="invalidRegisters">Invalid registers.</param>
		public WriteRegisters( StatusCodes statusCode, RegisterCodes[] invalidRegisters )
		{
			// Both properties must be set before Encode, since OnEncode reads them.
			InvalidRegisters = invalidRegisters;
			StatusCode = statusCode;
			Encode();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Invalid registers.
		/// </summary>
		public RegisterCodes[] InvalidRegisters { get; private set; }

		/// <summary>
		/// Command code.
		/// </summary>
		public override CommandCodes Code
		{
			get { return CommandCodes.WriteRegisters; }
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

			StatusCode = ( StatusCodes )encodedData[ 0 ];

			// Each byte after the status is one invalid register code. Example: 00 05 09 gives
			// status 0 and codes 5 and 9, while a status-only payload gives an empty array.
			var invalidRegisters = new RegisterCodes[ encodedData.Length - 1 ];
			for ( var i = 0; i < invalidRegisters.Length; i++ )
			{
				invalidRegisters[ i ] = ( RegisterCodes )encodedData[ i + 1 ];
			}

			InvalidRegisters = invalidRegisters;
		}

		/// <summary>
		/// Encodes data from properties into byte array.
		/// </summary>
		/// <returns>Byte array containing encoded data.</returns>
		protected override byte[] OnEncode()
		{
			if ( InvalidRegisters == null )
			{
				// With InvalidRegisters null the payload carries only the status byte.
				return new[] { ( byte )StatusCode };
			}

			var result = new byte[ InvalidRegisters.Length + 1 ];
			result[ 0 ] = ( byte )StatusCode;
			// The index starts at 1 because byte 0 holds the status, so the source index is
			// shifted by one.
			for ( var i = 1; i < result.Length; i++ )
			{
				result[ i ] = ( byte )InvalidRegisters[ i - 1 ];
			}

			return result;
		}

		#endregion
	}
}
