/*
 * Holds one task-list slot: its configuration, its data frame and its status. Internal setters
 * update the status and the links to the previous and next task ids.
 */
using AT.Communication.Protocols.APT_VERTI_1.Enums;
using AT.Communication.Protocols.APT_VERTI_1.Structs;
using AT.Communication.Protocols.Wmbus;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Structs
{
    /// <summary>
    /// Represents task list entry.
    /// </summary>
    public struct TaskListEntry
    {
        /// <summary>
        /// A new entry starts marked as in use, with a Success status code and all other status
        /// fields zero.
        /// </summary>
        internal TaskListEntry(TaskConfig taskConfig, Frame taskData)
        {
            TaskConfig = taskConfig;
            TaskData = taskData;
            TaskStatus = new TaskStatus(TaskStatusFlags.EntryInUse, 0x00, 0x00, StatusCodes.Success, 0x00000000);
        }

        /// <summary>
        /// Defines task config.
        /// </summary>
        public TaskConfig TaskConfig { get; private set; }

        /// <summary>
        /// Defines task status.
        /// </summary>
        public TaskStatus TaskStatus { get; private set; }

        /// <summary>
        /// Defines task data.
        /// </summary>
        public Frame TaskData { get; }

        /// <summary>
        /// Because this is a struct, these setters change only the variable they are called on.
        /// Calling them on a copy leaves the stored entry as it was.
        /// </summary>
        internal void SetStatus(TaskStatus taskStatus)
        {
            TaskStatus = taskStatus;
        }

        internal void SetNextTaskId(ushort taskId)
        {
            // The config is rebuilt with every field copied from the current one except the next
            // task id.
            TaskConfig = new TaskConfig(TaskConfig.WaitTimeout, TaskConfig.ExecTimeout,
                 TaskConfig.PreviousTaskId, taskId, TaskConfig.TaskConfigFlags, TaskConfig.CField);
        }

        internal void SetPreviousTaskId(ushort taskId)
        {
            TaskConfig = new TaskConfig(TaskConfig.WaitTimeout, TaskConfig.ExecTimeout,
                taskId, TaskConfig.NextTaskId, TaskConfig.TaskConfigFlags, TaskConfig.CField);
        }
    }
}
