namespace AT.Communication.Protocols.APT_VERTI_1.Structs
{
	using Enums;
	using Wmbus.Data;

	/// <summary>
	/// Task config definition.
	/// </summary>
	public struct TaskConfig
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TaskConfig" /> struct.
		/// </summary>
		/// <param name="waitTimeout">Maximal time to wait for task execution time to become due.</param>
		/// <param name="execTimeout">Maximal time to attempt to execute the task.</param>
		/// <param name="previousTaskId">Identifier of previous task in a chain of subtasks. Chain can be made up of more than 2 tasks.</param>
		/// <param name="taskConfigFlags">Task flags.</param>
		/// <param name="cField">C-field selector.</param>
		public TaskConfig( ushort waitTimeout, ushort execTimeout, ushort previousTaskId, TaskConfigFlags taskConfigFlags,
			CFieldTypes cField = CFieldTypes.AckMuc )
		{
			// CField defaults to AckMuc when not given.
			WaitTimeout = waitTimeout;
			ExecTimeout = execTimeout;
			PreviousTaskId = previousTaskId;
			// The public constructor always sets NextTaskId to 0xFFFF. Only the internal
			// constructor, used for decoded data, takes another value.
			NextTaskId = 0xFFFF;
			TaskConfigFlags = taskConfigFlags;
			CField = cField;
		}

		/// <summary>
		/// Internal constructor for creating this struct from data received from decoder
		/// </summary>
		internal TaskConfig( ushort waitTimeout, ushort execTimeout, ushort previousTaskId, ushort nextTaskId,
			TaskConfigFlags taskConfigFlags, CFieldTypes cField = CFieldTypes.AckMuc )
		{
			// Used when decoding, so NextTaskId carries the received value instead of the 0xFFFF
			// default.
			WaitTimeout = waitTimeout;
			ExecTimeout = execTimeout;
			PreviousTaskId = previousTaskId;
			NextTaskId = nextTaskId;
			TaskConfigFlags = taskConfigFlags;
			CField = cField;
		}

		/// <summary>
		/// Maximal time to wait for task execution time to become due.
		/// </summary>
		public ushort WaitTimeout { get; }

		/// <summary>
		/// Maximal time to attempt to execute the task.
		/// </summary>
		public ushort ExecTimeout { get; }

		/// <summary>
		/// Identifier of previous task in a chain of subtasks. Chain can be made up of more than 2 tasks.
		/// </summary>
		public ushort PreviousTaskId { get; }

		/// <summary>
		/// Identifier of the following task in a chain of subtasks. Chain can be made up of more than 2 tasks.
		/// </summary>
		public ushort NextTaskId { get; }

		/// <summary>
		/// Task flags.
		/// </summary>
		public TaskConfigFlags TaskConfigFlags { get; }

		/// <summary>
		/// C-field selector.
		/// </summary>
		public CFieldTypes CField { get; }
	}
}
