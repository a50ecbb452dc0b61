namespace AT.Communication.Protocols.APT_VERTI_2.Commands.Commands
{
	using System;
	using CommandsData;
	using Apt.Utils.Conversion;

	/// <summary>
	/// Class representing update firmware command.
	/// </summary>
	public class UpdateFirmware : CommandDataRequest< CommandCodes >
	{
		#region Constructors

		/// <summary>
		/// Constructor for new command.
		/// </summary>
		public UpdateFirmware() { }

		/// <summary>
		/// Constructor for received command.
		/// </summary>
		/// <param name="encodedData">Encoded command data.</param>
		public UpdateFirmware( byte[] encodedData )
		{
			Decode( encodedData );
		}

		/// <summary>
		/// Constructor for request.
		/// </summary>
		/// <param name="jadUrl">JAD file URL.</param>
		public UpdateFirmware( string jadUrl )
		{
			JadUrl = jadUrl;
			Encode();
		}

		#endregion

		#region Properties

		/// <summary>
		/// JAD file URL.
		/// </summary>
		public string JadUrl { get; private set; }

		/// <summary>
		/// Command code.
		/// </summary>
		public override CommandCodes Code
		{
			get { return CommandCodes.UpdateFirmware; }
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

			// An empty payload is valid and leaves JadUrl null. This mirrors OnEncode, which
			// returns an empty payload for a null URL.
			if ( encodedData.Length == 0 )
			{
				return;
			}

			// The URL is zero-terminated, and bytes after the first zero are ignored. A missing
			// terminator throws FormatException.
			var endStringIndex = Array.IndexOf( encodedData, ( byte )0 );
			if ( endStringIndex < 0 )
			{
				throw new FormatException( "No 0 at the end of a string" );
			}

			JadUrl = BitConverterExtension.ToAsciiString( encodedData, 0, endStringIndex );
		}

		/// <summary>
		/// Encodes data from properties into byte array.
		/// </summary>
		/// <returns>Byte array containing encoded data.</returns>
		protected override byte[] OnEncode()
		{
			if ( JadUrl == null )
			{
				return ArrayExtension.Empty;
			}

			var result = new byte[ JadUrl.Length + 1 ];
			BitConverterExtension.GetBytes( JadUrl, 0, JadUrl.Length, result, 0 );
			return result;
		}

		#endregion
	}
}
