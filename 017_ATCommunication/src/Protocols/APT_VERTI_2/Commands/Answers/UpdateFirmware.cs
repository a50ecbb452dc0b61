namespace AT.Communication.Protocols.APT_VERTI_2.Commands.Answers
{
	/// <summary>
	/// Class representing update firmware command.
	/// </summary>
	public class UpdateFirmware : AnswerBase
	{
		#region Constructors

		/// <summary>
		/// Constructor for new answer.
		/// </summary>
		public UpdateFirmware() { }

		/// <summary>
		/// Constructor for received answer.
		/// </summary>
		/// <param name="encodedData">Encoded answer data.</param>
		public UpdateFirmware( byte[] encodedData ) : base( encodedData )
		{
		}

		/// <summary>
		/// Constructor for just sent answer.
		/// </summary>
		/// <param name="statusCode">Status code.</param>
		public UpdateFirmware( StatusCodes statusCode )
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
			get { return CommandCodes.UpdateFirmware; }
		}

		#endregion
	}
}
