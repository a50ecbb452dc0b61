using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.FieldGroups;
using System;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Data.Events
{
    /// <summary>
    /// <para>Minimum flow.</para>
    /// </summary>
    public class MinimumFlowEvent : EventBase
    {
        /// <summary>
        /// Takes a ushort duration and a ushort rate in addition to the three dates and the count.
        /// </summary>
        internal MinimumFlowEvent(DateTime firstOccurrence, DateTime beginnigOfLastOccurrence, DateTime endOfLastOccurrence, byte count, ushort duration, ushort value)

        {
            // Each Encode call runs that field's own validation on its argument.
            FirstOccurrence.Encode(firstOccurrence);
            BeginnigOfLastOccurrence.Encode(beginnigOfLastOccurrence);
            EndOfLastOccurrence.Encode(endOfLastOccurrence);
            Count.Encode(count);
            // Duration is a 16-bit field here, matching the ushort argument.
            Duration.Encode(duration);
            // The rate is stored in its own minimum-flow volume field.
            Value.Encode(value);
        }

        /// <summary>
        /// Empty instance whose fields start unset, for filling later from received data.
        /// </summary>
        internal MinimumFlowEvent() { }

        /// <summary>
        /// First occurrence date & time.
        /// </summary>
        public FirstOccurrence FirstOccurrence { get; } = new FirstOccurrence();

        /// <summary>
        /// End of last occurrence date & time.
        /// </summary>
        public EndOfLastOccurrence EndOfLastOccurrence { get; } = new EndOfLastOccurrence();

        /// <summary>
        /// Begining of last occurrence date & time.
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
        public MinimumFlowVolume Value { get; } = new MinimumFlowVolume();

        /// <summary>
        /// Event code.
        /// </summary>
        public override ResetEventsCodes Id => ResetEventsCodes.MinimumFlow;

        /// <summary>
        /// Length (bytes).
        /// </summary>
        public override int Length => 14;
    }
}
