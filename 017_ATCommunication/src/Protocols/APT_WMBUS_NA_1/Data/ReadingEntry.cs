using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Data
{
    /// <summary>
    /// A reading entry during decoding the stored readings.
    /// </summary>
    public class ReadingEntry
    {
        /// <summary>
        /// A volume.
        /// </summary>
        public decimal Volume { get; set; }

        /// <summary>
        /// A number of pulses.
        /// </summary>
        public NumberOfPulses112 NumberOfPulses { get; } = new NumberOfPulses112();

        /// <summary>
        /// A date time when entry had been stored.
        /// </summary>
        public DateTime DateTime { get; set; }
    }
}
