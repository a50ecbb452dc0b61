/*
 * Pairs an AFields value with a 16-bit task index. Its constructor is internal, and its private
 * setters keep both values fixed after construction.
 */
using AT.Communication.Protocols.APT_VERTI_1.Structs;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Structs
{
    public struct TaskIndexEntry
    {
        internal TaskIndexEntry(AFields aFields, ushort taskIndex)
        {
            AFields = aFields;
            TaskIndex = taskIndex;
        }
        public AFields AFields { get; private set; }
        public ushort TaskIndex { get; private set; }
    }
}
