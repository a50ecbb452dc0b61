namespace AT.Communication.Protocols.APT_VERTI_1.Structs
{
	/// <summary>
	/// Struct defining device filtering used in sniffer and task list.
	/// </summary>
	public struct DeviceFilter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceFilter"/> struct.
		/// </summary>
		/// <param name="mField">MBus manufacturer code.</param>
		/// <param name="aFieldSerialNumber">MBus device serial number.</param>
		/// <param name="aFieldDeviceType">MBus device type.</param>
		/// <param name="aFieldSwLb">Lower bound for Mbus version.</param>
		/// <param name="aFieldSwUb">Upper bound for Mbus version.</param>
		public DeviceFilter( string mField, byte[] aFieldSerialNumber, byte aFieldDeviceType, byte aFieldSwLb, byte aFieldSwUb )
		{
			// Manufacturer, serial and device type are packed into AFields for comparison. The
			// version bounds are kept as separate fields.
			AFields = new AFields( mField, aFieldSerialNumber, aFieldDeviceType );
			AFieldSwLb = aFieldSwLb;
			AFieldSwUb = aFieldSwUb;
		}

		/// <summary>
		/// Gets MBus a fields used for filtering.
		/// </summary>
		/// <value>
		/// The a fields.
		/// </value>
		public AFields AFields { get; }

		/// <summary>
		/// Gets minimum device version number.
		/// </summary>
		public byte AFieldSwLb { get; }

		/// <summary>
		/// Gets maximum device version number.
		/// </summary>
		public byte AFieldSwUb { get; }
	}
}
