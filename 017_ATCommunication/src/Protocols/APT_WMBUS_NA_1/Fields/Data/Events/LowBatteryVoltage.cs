using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.FieldGroups;
using System;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Data.Events
{
    /// <summary>
    /// <para>Low voltage batteries.</para>
    /// </summary>
    public class LowBatteryVoltage : EventBase
    {
        /// <summary>
        /// Only first occurrence, beginning of last occurrence and duration are passed; this event
        /// has no count and no end time.
        /// </summary>
        internal LowBatteryVoltage(DateTime firstOccurrence, DateTime beginnigOfLastOccurrence, uint duration)

        {
            // Each Encode call runs that field's own validation on its argument.
            FirstOccurrence.Encode(firstOccurrence);
            BeginnigOfLastOccurrence.Encode(beginnigOfLastOccurrence);
            // Duration is a 16-bit field here; the uint argument must fit in those bits.
            Duration.Encode(duration);
        }

        /// <summary>
        /// Empty instance whose fields start unset, for filling later from received data.
        /// </summary>
        internal LowBatteryVoltage() { }

        /// <summary>
        /// First occurrence date & time.
        /// </summary>
        public FirstOccurrence FirstOccurrence { get; } = new FirstOccurrence();

        /// <summary>
        /// Beginning of last occurrence date & time.
        /// </summary>
        public BeginningOfLastOccurrence BeginnigOfLastOccurrence { get; } = new BeginningOfLastOccurrence();

        /// <summary>
        /// Cumulative duration (minutes).
        /// </summary>
        public Duration Duration { get; } = new Duration(16);

        /// <summary>
        /// Event code.
        /// </summary>
        public override ResetEventsCodes Id => ResetEventsCodes.LowBatteryVoltage;

        /// <summary>
        /// Length (bytes).
        /// </summary>
        public override int Length => 8;
    }
}
