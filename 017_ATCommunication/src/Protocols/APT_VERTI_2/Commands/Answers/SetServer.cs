namespace AT.Communication.Protocols.APT_VERTI_2.Commands.Answers
{
	/// <summary>
	/// Class representing set server command.
	/// </summary>
	public class SetServer : AnswerBase
	{
		#region Constructors

		/// <summary>
		/// Constructor for new answer.
		/// </summary>
		public SetServer() { }

		/// <summary>
		/// Constructor for received answer.
		/// </summary>
		/// <param name="encodedData">Encoded answer data.</param>
		public SetServer( byte[] encodedData ) : base( encodedData )
		{
		}

		/// <summary>
		/// Constructor for just sent answer.
		/// </summary>
		/// <param name="statusCode">Status code.</param>
		public SetServer( StatusCodes statusCode )
		{
			// StatusCode must be set before Encode, because the encoded single byte is taken from
			// it.
			StatusCode = statusCode;
			Encode();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Command code.
		/// </summary>
		public override CommandCodes Code
		{
			get { return CommandCodes.SetServer; }
		}

		#endregion
	}
}
