using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Data.Events
{
    /// <summary>
    /// Reset events.
    /// </summary>
    public abstract class EventBase
    {
        #region Proprietà della classe 'EventBase'.

        /// <summary>
        /// Is Stored flag (LSB = 1: at least one reset event was encountered in the past; LSB = 0: reset event line empty.)
        /// </summary>
        public IsStoredFlagSet IsStoredFlagSet { get; } = new IsStoredFlagSet();

        /// <summary>
        /// Is Current flag (LSB = 1: at least one reset event was encountered in the past and is present now; LSB = 0: no reset events are present now.)
        /// </summary>
        public IsCurrentFlagSet IsCurrentFlagSet { get; } = new IsCurrentFlagSet();

        /// <summary>
        /// Event code.
        /// </summary>
        public abstract ResetEventsCodes Id { get; }

        /// <summary>
        /// Length (bytes).
        /// </summary>
        public abstract int Length { get; }

        #endregion
    }
}
