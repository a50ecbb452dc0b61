using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.FieldGroups;
using System;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Data.Events
{
    /// <summary>
    /// <para>Leakage.</para>
    /// </summary>
    public class Leakage : EventBase
    {
        /// <summary>
        /// Adds a rate value after the shared date, count and duration arguments; both duration and
        /// rate are ushort.
        /// </summary>
        internal Leakage(DateTime firstOccurrence, DateTime beginnigOfLastOccurrence, DateTime endOfLastOccurrence, byte count, ushort duration, ushort value)
        {
            // Each Encode call runs that field's own validation on its argument.
            FirstOccurrence.Encode(firstOccurrence);
            BeginnigOfLastOccurrence.Encode(beginnigOfLastOccurrence);
            EndOfLastOccurrence.Encode(endOfLastOccurrence);
            Count.Encode(count);
            // Duration is a 16-bit field here, matching the ushort argument.
            Duration.Encode(duration);
            // The rate is stored in its own volume field after the duration.
            Value.Encode(value);
        }

        /// <summary>
        /// Empty instance whose fields start unset, for filling later from received data.
        /// </summary>
        internal Leakage() { }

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
        public LeakageVolume Value { get; } = new LeakageVolume();

        /// <summary>
        /// Event code.
        /// </summary>
        public override ResetEventsCodes Id => ResetEventsCodes.Leakage;

        /// <summary>
        /// Length (bytes).
        /// </summary>
        public override int Length => 14;
    }
}
