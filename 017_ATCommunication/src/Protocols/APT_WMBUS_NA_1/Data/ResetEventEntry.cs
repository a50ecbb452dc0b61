namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Data
{
    /// <summary>
    /// An event for reset.
    /// </summary>
    public class ResetEventEntry
    {
        /// <summary>
        /// An event identifier matching ResetEventsCodes enumerator values.
        /// </summary>
        public ResetEventsCodes Id { get; private set; }

        /// <summary>
        /// A flag that indicates whether the event flags should be reset or not.
        /// </summary>
        public bool ResetFlags { get; private set; }

        /// <summary>
        /// A flag that indicates whether the event count should be reset or not.
        /// </summary>
        public bool ResetCounters { get; private set; }

        /// <summary>
        /// ResetEvents packs this into one byte: Id in the low six bits, ResetFlags as 0x80 and
        /// ResetCounters as 0x40.
        /// </summary>
        public ResetEventEntry(ResetEventsCodes id, bool resetFlags, bool resetCounters)
        {
            this.Id = id;
            this.ResetFlags = resetFlags;
            this.ResetCounters = resetCounters;
        }
    }
}
