/*
 * Holds one task entry: its configuration, its frame data and its status. Internal methods replace
 * the status, or rebuild the TaskConfig with a new next or previous task id while copying every
 * other field.
 */
using AT.Communication.Protocols.APT_VERTI_1.Enums;
using AT.Communication.Protocols.APT_VERTI_1.Structs;
using AT.Communication.Protocols.Wmbus;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Structs
{
    public struct TaskListEntry
    {
        internal TaskListEntry(TaskConfig taskConfig, Frame taskData)
        {
            TaskConfig = taskConfig;
            TaskData = taskData;
            // A new entry starts with EntryInUse and StatusCodes.Success, with the remaining
            // status arguments set to zero.
            TaskStatus = new TaskStatus(TaskStatusFlags.EntryInUse, 0, 0, StatusCodes.Success, 0);
        }
        public TaskConfig TaskConfig { get; private set; }
        public TaskStatus TaskStatus { get; private set; }
        public Frame TaskData { get; private set; }

        /// <summary>
        /// TaskListEntry is a struct, so these methods change only the copy they run on. An array
        /// element is changed in place, but a copy taken from a list or a property is not.
        /// </summary>
        internal void SetStatus(TaskStatus taskStatus)
        {
            TaskStatus = taskStatus;
        }

        internal void SetNextTaskId(ushort taskId)
        {
            // TaskConfig is rebuilt, not edited, so the timeouts, flags, CField and previous id
            // are all copied from the current config.
            TaskConfig =  new TaskConfig(TaskConfig.WaitTimeout, TaskConfig.ExecTimeout, TaskConfig.PreviousTaskId,
                taskId,
                TaskConfig.TaskConfigFlags, TaskConfig.CField);
        }

        internal void SetPreviousTaskId(ushort taskId)
        {
            TaskConfig = new TaskConfig(TaskConfig.WaitTimeout, TaskConfig.ExecTimeout, taskId, TaskConfig.NextTaskId,
                TaskConfig.TaskConfigFlags, TaskConfig.CField);
        }
    }
}
