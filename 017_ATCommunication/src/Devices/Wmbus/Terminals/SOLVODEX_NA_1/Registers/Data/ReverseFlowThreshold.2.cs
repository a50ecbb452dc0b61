/*
 * Holds a flow threshold and a volume threshold, both set by the constructor and read-only to
 * other code.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    public class ReverseFlowThreshold
    {
        public decimal FlowThreshold { get; private set; }

        public decimal VolumeThreshold { get; private set; }

        public ReverseFlowThreshold(decimal flowThreshold, decimal volumeThreshold)
        {
            this.VolumeThreshold = volumeThreshold;
            this.FlowThreshold = flowThreshold;
        }
    }
}
