/*
 * Groups a device filter, a task configuration and the Wmbus frame, stored as TaskData, into one
 * value that nothing changes after the constructor.
 */
namespace AT.Communication.Protocols.APT_VERTI_1.Structs
{
    public struct Task
    {
        #region Constructors

        public Task(DeviceFilter deviceFilter, TaskConfig taskConfig, Wmbus.Frame frame)
        {
            DeviceFilter = deviceFilter;
            TaskConfig = taskConfig;
            TaskData = frame;
        }

        #endregion

        #region Properties

        public DeviceFilter DeviceFilter { get; private set; }
        public TaskConfig TaskConfig { get; private set; }
        public Wmbus.Frame TaskData { get; private set; }

        #endregion
    }
}
