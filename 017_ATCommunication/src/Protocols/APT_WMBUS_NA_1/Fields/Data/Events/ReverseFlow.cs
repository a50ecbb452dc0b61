using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.FieldGroups;
using System;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Data.Events
{
    /// <summary>
    /// <para>Back Flow.</para>
    /// </summary>
    public class ReverseFlow : EventBase
    {
        /// <summary>
        /// There is no duration argument; the ushort value is the rate stored after the count.
        /// </summary>
        internal ReverseFlow(DateTime firstOccurrence, DateTime beginnigOfLastOccurrence, DateTime endOfLastOccurrence, byte count, ushort value)

        {
            // Each Encode call runs that field's own validation on its argument.
            FirstOccurrence.Encode(firstOccurrence);
            BeginnigOfLastOccurrence.Encode(beginnigOfLastOccurrence);
            EndOfLastOccurrence.Encode(endOfLastOccurrence);
            // Count is an 8-bit field, matching the byte argument.
            Count.Encode(count);
            // The rate is stored in its own reverse-flow volume field.
            Value.Encode(value);
        }

        /// <summary>
        /// Empty instance whose fields start unset, for filling later from received data.
        /// </summary>
        internal ReverseFlow() { }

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
        /// Rate.
        /// </summary>
        public ReverseFlowVolume Value { get; } = new ReverseFlowVolume();

        /// <summary>
        /// Event code.
        /// </summary>
        public override ResetEventsCodes Id => ResetEventsCodes.ReverseFlow;

        /// <summary>
        /// Length (bytes).
        /// </summary>
        public override int Length => 12;
    }
}
