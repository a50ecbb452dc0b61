using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    /// <summary>
    /// Channels measurement.
    /// </summary>
    public class Adc
    {
        /// <summary>
        /// Gets output level detector 1 with lighting channels.
        /// Levels 1..128.
        /// </summary>
        public byte Det1 { get; internal set; }

        /// <summary>
        /// Gets output level detector 2 with lighting channels.
        /// Levels 1..128.
        /// </summary>
        public byte Det2 { get; internal set; }

        /// <summary>
        /// Gets output level detector 3 with lighting channels.
        /// Levels 1..128.
        /// </summary>
        public byte Det3 { get; internal set; }

        /// <summary>
        /// Gets output level detector 1 without lighting channels.
        /// Levels 1..128.
        /// </summary>
        public byte Det1NoLight { get; internal set; }

        /// <summary>
        /// Gets output level detector 2 without lighting channels.
        /// Levels 1..128.
        /// </summary>
        public byte Det2NoLight { get; internal set; }

        /// <summary>
        /// Gets output level detector 3 without lighting channels.
        /// Levels 1..128.
        /// </summary>
        public byte Det3NoLight { get; internal set; }
    }
}
