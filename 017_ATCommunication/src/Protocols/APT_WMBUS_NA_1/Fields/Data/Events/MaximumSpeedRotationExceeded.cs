using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.FieldGroups;
using System;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Data.Events
{
    /// <summary>
    /// <para>Exceeding maximum rotational speed.</para>
    /// </summary>
    public class MaximumSpeedRotationExceeded : EventBase
    {
        /// <summary>
        /// The parameter order (first, beginning of last, end of last, count, duration) differs
        /// from the order in which the properties are declared.
        /// </summary>
        internal MaximumSpeedRotationExceeded(DateTime firstOccurrence, DateTime beginnigOfLastOccurrence, DateTime endOfLastOccurrence, byte count, uint duration)

        {
            // Each Encode call runs that field's own validation on its argument.
            FirstOccurrence.Encode(firstOccurrence);
            BeginnigOfLastOccurrence.Encode(beginnigOfLastOccurrence);
            EndOfLastOccurrence.Encode(endOfLastOccurrence);
            // Count is an 8-bit field, matching the byte argument.
            Count.Encode(count);
            // Duration is a 32-bit field here, the widest among these events, and takes the full
            // uint range.
            Duration.Encode(duration);
        }

        /// <summary>
        /// Empty instance whose fields start unset, for filling later from received data.
        /// </summary>
        internal MaximumSpeedRotationExceeded() { }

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
        public Duration Duration { get; } = new Duration(32);

        /// <summary>
        /// Event code.
        /// </summary>
        public override ResetEventsCodes Id => ResetEventsCodes.MaximumSpeedRotationExceeded;

        /// <summary>
        /// Length (bytes).
        /// </summary>
        public override int Length => 14;
    }
}
