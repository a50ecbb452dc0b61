using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.FieldGroups;
using System;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Data.Events
{
    /// <summary>
    /// <para>Program errors.</para>
    /// </summary>
    public class ProgramError : EventBase
    {
        /// <summary>
        /// Takes only first occurrence, last occurrence and an 8-bit count; this event has no
        /// duration.
        /// </summary>
        internal ProgramError(DateTime firstOccurrence, DateTime lastOccurrence, byte count)

        {
            // Each Encode call runs that field's own validation on its argument.
            FirstOccurrence.Encode(firstOccurrence);
            // The last occurrence is kept in a beginning-of-last-occurrence field.
            LastOccurrence.Encode(lastOccurrence);
            // Count is an 8-bit field, matching the byte argument.
            Count.Encode(count);
        }

        /// <summary>
        /// Empty instance whose fields start unset, for filling later from received data.
        /// </summary>
        internal ProgramError() { }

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
        public Count Count { get; } = new Count(8);

        /// <summary>
        /// Event code.
        /// </summary>
        public override ResetEventsCodes Id => ResetEventsCodes.ProgramError;

        /// <summary>
        /// Length (bytes).
        /// </summary>
        public override int Length => 7;
    }
}
