namespace AT.Communication.Protocols.APT_VERTI_2.Commands.Commands
{
	using CommandsData;

	/// <summary>
	/// Class representing disconnect command.
	/// </summary>
	public class Disconnect : CommandDataRequest< CommandCodes >
	{
		#region Constructors

		/// <summary>
		/// Constructor for new command.
		/// </summary>
		public Disconnect()
		{
			// There are no properties to set, so the command is encoded at once and is ready to
			// wrap in a Frame.
			Encode();
		}

		/// <summary>
		/// Constructor for received command.
		/// </summary>
		/// <param name="encodedData">Encoded command data.</param>
		public Disconnect( byte[] encodedData )
		{
			Decode( encodedData );
		}

		#endregion

		#region Properties

		/// <summary>
		/// Command code.
		/// </summary>
		public override CommandCodes Code
		{
			get { return CommandCodes.Disconnect; }
		}

		#endregion
	}
}
