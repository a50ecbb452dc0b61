using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.FieldGroups;
using System;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Data.Events
{
    /// <summary>
    /// <para>Maximum flow limit.</para>
    /// </summary>
    public class MaximumFlow : EventBase
    {
        /// <summary>
        /// Takes a ushort duration and a ushort rate in addition to the three dates and the count.
        /// </summary>
        internal MaximumFlow(DateTime firstOccurrence, DateTime beginnigOfLastOccurrence, DateTime endOfLastOccurrence, byte count, ushort duration, ushort value)

        {
            // Encodes the end of the last occurrence before its beginning; each field is
            // independent, so the order of these calls does not change the stored values.
            FirstOccurrence.Encode(firstOccurrence);
            EndOfLastOccurrence.Encode(endOfLastOccurrence);
            BeginnigOfLastOccurrence.Encode(beginnigOfLastOccurrence);
            Count.Encode(count);
            // Duration is a 16-bit field here, matching the ushort argument.
            Duration.Encode(duration);
            // The rate is stored in its own flow-value field.
            Value.Encode(value);
        }

        /// <summary>
        /// Empty instance whose fields start unset, for filling later from received data.
        /// </summary>
        internal MaximumFlow() { }

        /// <summary>
        /// First occurrence date & time.
        /// </summary>
        public FirstOccurrence FirstOccurrence { get; } = new FirstOccurrence();

        /// <summary>
        /// End of last occurrence date & time.
        /// </summary>
        public EndOfLastOccurrence EndOfLastOccurrence { get; } = new EndOfLastOccurrence();

        /// <summary>
        /// Beginning of last occurrence date & time.
        /// </summary>
        public BeginningOfLastOccurrence BeginnigOfLastOccurrence { get; } = new BeginningOfLastOccurrence();

        /// <summary>
        /// Occurrence count.
        /// </summary>
        public Count Count { get; } = new Count(8);

        /// <summary>
        /// Cumulative duration (minutes).
        /// </summary>
        public Duration Duration { get; } = new Duration(16);

        /// <summary>
        /// Rate.
        /// </summary>
        public MaximumFlowValue Value { get; } = new MaximumFlowValue();

        /// <summary>
        /// Event code.
        /// </summary>
        public override ResetEventsCodes Id => ResetEventsCodes.MaximumFlow;

        /// <summary>
        /// Length (bytes).
        /// </summary>
        public override int Length => 14;
    }
}
