using AT.Communication.Protocols.APT_VERTI_1.Structs;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Structs
{
    /// <summary>
    /// Represents task index entry.
    /// </summary>
    public struct TaskIndexEntry
    {
        /// <summary>
        /// The constructor is internal, so only this assembly creates entries. A default instance
        /// has TaskIndex zero.
        /// </summary>
        internal TaskIndexEntry(AFields aFields, ushort taskIndex)
        {
            AFields = aFields;
            TaskIndex = taskIndex;
        }

        /// <summary>
        /// Defines A-fields.
        /// </summary>
        public AFields AFields { get; }

        /// <summary>
        /// Defines task index.
        /// </summary>
        public ushort TaskIndex { get; }
    }
}
