using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    /// <summary>
    /// Channels measurement thresholds.
    /// </summary>
    public class AdcThreshold
    {
        /// <summary>
        /// Gets output level detector 1
        /// Levels 1..128.
        /// </summary>
        public byte Det1 { get; internal set; }

        /// <summary>
        /// Gets output level detector 2.
        /// Levels 1..128.
        /// </summary>
        public byte Det2 { get; internal set; }

        /// <summary>
        /// Gets output level detector 3.
        /// Levels 1..128.
        /// </summary>
        public byte Det3 { get; internal set; }
    }
}
