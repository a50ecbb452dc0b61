namespace AT.Communication.Protocols.APT_VERTI_1.Structs
{
	/// <summary>
	/// Task definition.
	/// </summary>
	public struct Task
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Task"/> struct.
		/// </summary>
		/// <param name="deviceFilter">Device filtering definition.</param>
		/// <param name="taskConfig">Task config.</param>
		/// <param name="frame">Task content.</param>
		public Task( DeviceFilter deviceFilter, TaskConfig taskConfig, Wmbus.Frame frame )
		{
			// The filter selects the devices the task applies to and has the same shape as the
			// sniffer filter. TaskData is the payload frame.
			DeviceFilter = deviceFilter;
			TaskConfig = taskConfig;
			TaskData = frame;
		}

		/// <summary>
		/// Device filter. Identical to sniffer filter.
		/// </summary>
		public DeviceFilter DeviceFilter { get; }

		/// <summary>
		/// Task configuration.
		/// </summary>
		public TaskConfig TaskConfig { get; }

		/// <summary>
		/// Task payload data.
		/// </summary>
		public Wmbus.Frame TaskData { get; }
	}
}
