namespace AT.Communication.Protocols.APT_VERTI_1.Structs
{
	/// <summary>
	/// Force programming class.
	/// </summary>
	public class ForceProgramming
	{
		/// <summary>
		/// Device serial number.
		/// </summary>
		public uint DeviceSn { get; }

		/// <summary>
		/// Initializes a new instance of the <see cref="ForceProgramming"/> class.
		/// </summary>
		/// <param name="deviceSn">Device serial number.</param>
		public ForceProgramming( uint deviceSn )
		{
			// The serial number is stored as given, without checks.
			DeviceSn = deviceSn;
		}
	}
}
