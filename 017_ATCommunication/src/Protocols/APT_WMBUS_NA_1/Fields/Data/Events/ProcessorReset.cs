using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.FieldGroups;
using System;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Data.Events
{
    /// <summary>
    /// <para>Further start of the processor.</para>
    /// </summary>
    public class ProcessorReset : EventBase
    {
        /// <summary>
        /// Count is a ushort here, unlike the byte counts of the other events, matching its 16-bit
        /// count field.
        /// </summary>
        internal ProcessorReset(DateTime firstOccurrence, DateTime lastOccurrence, ushort count)

        {
            // Each Encode call runs that field's own validation on its argument.
            FirstOccurrence.Encode(firstOccurrence);
            // The last occurrence is kept in a beginning-of-last-occurrence field.
            LastOccurrence.Encode(lastOccurrence);
            // Count is a 16-bit field, matching the ushort argument.
            Count.Encode(count);
        }

        /// <summary>
        /// Empty instance whose fields start unset, for filling later from received data.
        /// </summary>
        internal ProcessorReset() { }

        /// <summary>
        /// First occurrence date & time.
        /// </summary>
        public FirstOccurrence FirstOccurrence { get; } = new FirstOccurrence();

        /// <summary>
        /// Beginning of last occurrence date & time.
        /// </summary>
        public BeginningOfLastOccurrence LastOccurrence { get; } = new BeginningOfLastOccurrence();

        /// <summary>
        /// Occurrence count.
        /// </summary>
        public Count Count { get; } = new Count(16);

        /// <summary>
        /// Event code.
        /// </summary>
        public override ResetEventsCodes Id => ResetEventsCodes.ProcessorReset;

        /// <summary>
        /// Length (bytes).
        /// </summary>
        public override int Length => 8;
    }
}
