namespace AT.Communication.Protocols.APT_VERTI_2.Commands.Answers
{
	using System;
	using CommandsData;

	/// <summary>
	/// Base class for answers.
	/// </summary>
	public abstract class AnswerBase : CommandDataResponse< CommandCodes, StatusCodes >
	{
		#region Constructors

		/// <summary>
		/// Constructor for new answer.
		/// </summary>
		protected AnswerBase() { }

		/// <summary>
		/// Constructor for answer.
		/// </summary>
		protected AnswerBase( byte[] data )
		{
			// This virtual call runs the most derived OnDecode before the derived constructor
			// body. Derived constructors must therefore not reset decoded properties.
			Decode( data );
		}

		#endregion

		#region Protected methods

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

			// The first payload byte is the status. Any further bytes are ignored at this level.
			StatusCode = ( StatusCodes )encodedData[ 0 ];
		}

		/// <summary>
		/// Encodes data from properties into byte array.
		/// </summary>
		/// <returns>Byte array containing encoded data.</returns>
		protected override byte[] OnEncode()
		{
			// A plain answer is exactly one status byte.
			return new[] { ( byte )StatusCode };
		}

		#endregion
	}
}
