using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using System;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Data.Events
{
    /// <summary>
    /// <para>Power reserve greater than 5 years.</para>
    /// </summary>
    public class BatteryPowerOverflow : EventBase
    {
        /// <summary>
        /// Encodes each argument into its field so the event holds the given values right away.
        /// </summary>
        internal BatteryPowerOverflow(DateTime firstOccurrence, uint duration)

        {
            // Goes through the field's Encode, so the field's own checks apply to the date.
            FirstOccurrence.Encode(firstOccurrence);
            // Duration is a 16-bit field here; the uint argument must fit in those bits.
            Duration.Encode(duration);
        }

        /// <summary>
        /// Empty instance whose fields start unset, for filling later from received data.
        /// </summary>
        internal BatteryPowerOverflow() { }

        /// <summary>
        /// First occurrence date & time.
        /// </summary>
        public FirstOccurrence FirstOccurrence { get; } = new FirstOccurrence();

        /// <summary>
        /// Cumulative duration (minutes).
        /// </summary>
        public Duration Duration { get; } = new Duration(16);

        /// <summary>
        /// Event code.
        /// </summary>
        public override ResetEventsCodes Id => ResetEventsCodes.BatteryPowerOverflow;

        /// <summary>
        /// Length (bytes).
        /// </summary>
        public override int Length => 5;
    }
}
