namespace AT.Communication.Protocols.APT_VERTI_1.Structs
{
	using AT.Communication.Protocols.APT_VERTI_1.Enums;

	/// <summary>
	/// Task status definition.
	/// </summary>
	public struct TaskStatus
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TaskStatus" /> struct.
		/// </summary>
		/// <param name="flags">Task flags.</param>
		/// <param name="overlayAcc">Overlay control feature internal accumulator (number of 2nd level retries).</param>
		/// <param name="retryNumber">Number of retries.</param>
		/// <param name="statusCode">Task status code.</param>
		/// <param name="elapsedTime">Execution time.</param>
		public TaskStatus( TaskStatusFlags flags, byte overlayAcc, byte retryNumber, StatusCodes statusCode, uint elapsedTime )
		{
			// Values are stored as given without checks. OverlayAcc and RetryNumber are single
			// bytes, so counts above 255 can't be represented.
			Flags = flags;
			ElapsedTime = elapsedTime;
			OverlayAcc = overlayAcc;
			RetryNumber = retryNumber;
			StatusCode = statusCode;
		}

		/// <summary>
		/// Task flags.
		/// </summary>
		public TaskStatusFlags Flags { get; }

		/// <summary>
		/// Overlay control feature internal accumulator (number of 2nd level retries).
		/// </summary>
		public byte OverlayAcc { get; }

		/// <summary>
		/// Number of retries.
		/// </summary>
		public byte RetryNumber { get; }

		/// <summary>
		/// Task status code.
		/// </summary>
		public StatusCodes StatusCode { get; }

		/// <summary>
		/// Execution time.
		/// </summary>
		public uint ElapsedTime { get; }
	}
}
