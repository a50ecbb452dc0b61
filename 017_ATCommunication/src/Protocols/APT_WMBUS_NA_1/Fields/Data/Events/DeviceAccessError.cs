using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.FieldGroups;
using System;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Data.Events
{
    /// <summary>
    /// <para>Device access errors.</para>
    /// </summary>
    public class DeviceAccessError : EventBase
    {
        /// <summary>
        /// Encodes each argument into its field so the event holds the given values right away.
        /// </summary>
        internal DeviceAccessError(DateTime firstOccurrence, DateTime beginningOfLastOccurrence, byte count)

        {
            // Each Encode call runs that field's own validation on its argument.
            FirstOccurrence.Encode(firstOccurrence);
            BeginningOfLastOccurrence.Encode(beginningOfLastOccurrence);
            // Count is an 8-bit field, matching the byte argument.
            Count.Encode(count);
        }

        /// <summary>
        /// Empty instance whose fields start unset, for filling later from received data.
        /// </summary>
        internal DeviceAccessError() { }

        /// <summary>
        /// First occurrence date & time.
        /// </summary>
        public FirstOccurrence FirstOccurrence { get; } = new FirstOccurrence();

        /// <summary>
        /// Beginning of last occurrence date & time.
        /// </summary>
        public BeginningOfLastOccurrence BeginningOfLastOccurrence { get; } = new BeginningOfLastOccurrence();

        /// <summary>
        /// Occurrence count.
        /// </summary>
        public Count Count { get; } = new Count(8);

        /// <summary>
        /// Event code.
        /// </summary>
        public override ResetEventsCodes Id => ResetEventsCodes.DeviceAccessError;

        /// <summary>
        /// Length (bytes).
        /// </summary>
        public override int Length => 7;
    }
}
