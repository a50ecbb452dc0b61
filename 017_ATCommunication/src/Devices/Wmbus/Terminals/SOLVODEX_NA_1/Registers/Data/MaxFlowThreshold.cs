using System;

using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    /// <summary>
    /// Thresholds for maximum flow event (alerts).
    /// </summary>
    public class MaxFlowThreshold
    {
        /// <summary>
        /// The value under register 82 - counter.
        /// How many times flow was detected.
        /// 1..5.
        /// </summary>
        public byte Counter;

        /// <summary>
        /// Gets or sets the format of this thresold <see cref="System.Decimal"/>of m³/h for bytes 0, 1 and 2. 
        /// </summary>
        public decimal Threshold { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // The labels are Polish display text. The threshold prints in cubic metres per hour,
            // and the counter as the occurrence count, 1..5.
            return string.Format("próg: {0} m³/h, liczba wystąpień: {1}", Threshold, Counter);
        }
    }
}
