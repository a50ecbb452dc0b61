using System;

using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    /// <summary>
    /// Voltage threshold.
    /// </summary>
    public class LowBatteryVoltageThreshold
    {
        /// <summary>
        /// Gets or sets the battery voltage value, in which the level 1 of evaluation of
        /// battery power is set. 
        /// </summary>
        public decimal ThresholdV1 { get; set; }

        /// <summary>
        /// Gets or sets the battery voltage value, in which the level 2 of evaluation of
        /// battery power is set. 
        /// </summary>
        public decimal ThresholdV2 { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Both values are printed in volts. Nothing here enforces an order between V1 and V2.
            return string.Format("V1: {0} V, V2: {1} V", ThresholdV1, ThresholdV2);
        }
    }
}
