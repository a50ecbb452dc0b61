using System;

using AT.Communication.Devices.Wmbus.Terminals.Watermeters;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    /// <summary>
    /// Thresholds for miminum flow event (leakage).
    /// </summary>
    public class MinFlowEventThreshold
    {
        /// <summary>
        /// The value under register 81 - volume in dm³.
        /// 2..1000.
        /// </summary>
        public uint Volume;

        /// <summary>
        /// Gets or sets minimum flow rate required to detect a leakage.
        /// Configuration always provides litres per hour.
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
            // dm³/h is litres per hour, the unit the configuration provides. The volume prints in
            // dm³, 2..1000.
            return string.Format("próg: {0} dm³/h, objętość: {1} dm³", Threshold,
                Volume);
        }
    }
}
