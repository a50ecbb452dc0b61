namespace AT.Communication.Protocols.APT_VERTI_1.Structs
{
	/// <summary>
	/// Programming part of firmware class.
	/// </summary>
	public class LoadImage
	{
		/// <summary>
		/// Gets block start address.
		/// </summary>
		/// <value>
		/// The position.
		/// </value>
		public uint Position { get; }

		/// <summary>
		/// Gets block length.
		/// </summary>
		/// <value>
		/// The length.
		/// </value>
		public ushort Length { get; }

		/// <summary>
		/// Gets block data.
		/// </summary>
		/// <value>
		/// The data.
		/// </value>
		public byte[] Data { get; }

		/// <summary>
		/// Initializes a new instance of the <see cref="LoadImage"/> class.
		/// </summary>
		/// <param name="position">Block start address.</param>
		/// <param name="length">Block length.</param>
		/// <param name="data">Block data.</param>
		public LoadImage( uint position, ushort length, byte[] data )
		{
			Position = position;
			Length = length;
			// Data is kept as the caller's array, not a copy. Length is stored separately and not
			// derived from Data.
			Data = data;
		}
	}
}
