using System;

using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    /// <summary>
    /// Range for measurement results.
    /// </summary>
    public class AdcRange
    {
        /// <summary>
        /// Gets minimal condition to determine status of detector 1.
        /// Levels 1..128.
        /// </summary>
        public byte Det1Min { get; internal set; }

        /// <summary>
        /// Gets maximal condition to determine status of detector 1.
        /// Levels 1..128.
        /// </summary>
        public byte Det1Max { get; internal set; }

        /// <summary>
        /// Gets minimal condition to determine status of detector 2.
        /// Levels 1..128.
        /// </summary>
        public byte Det2Min { get; internal set; }

        /// <summary>
        /// Gets maximal condition to determine status of detector 2.
        /// Levels 1..128.
        /// </summary>
        public byte Det2Max { get; internal set; }

        /// <summary>
        /// Gets minimal condition to determine status of detector 3.
        /// Levels 1..128.
        /// </summary>
        public byte Det3Min { get; internal set; }

        /// <summary>
        /// Gets maximal condition to determine status of detector 3.
        /// Levels 1..128.
        /// </summary>
        public byte Det3Max { get; internal set; }
    }
}
