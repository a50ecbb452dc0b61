namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    /// <summary>
    /// Thresholds of reverse flow.
    /// </summary>
    public class ReverseFlowThreshold
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReverseFlowThreshold"/> class.
        /// </summary>
        /// <param name="flowThreshold">The flow threshold.</param>
        /// <param name="volumeThreshold">The volume threshold.</param>
        public ReverseFlowThreshold(decimal flowThreshold, decimal volumeThreshold)
        {
            // Both arguments are decimal, flow first and then volume, so a swapped call still
            // compiles. There is no range or unit check.
            VolumeThreshold = volumeThreshold;
            FlowThreshold = flowThreshold;
        }

        /// <summary>
        /// Gets flow threshold.
        /// </summary>
        public decimal FlowThreshold { get; private set; }

        /// <summary>
        /// Gets volume threshold.
        /// </summary>
        public decimal VolumeThreshold { get; private set; }
    }
}
