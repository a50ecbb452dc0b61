using System;
using System.Linq;

using AT.Communication.Devices.Wmbus.Terminals.Watermeters;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    /// <summary>
    /// Thresholds for no flow event (from time memorized in the meter).
    /// </summary>
    public class NoFlowEventThreshold
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NoFlowEventThreshold"/> class.
        /// </summary>
        /// <param name="measurementTime">The measurement time.</param>
        /// <param name="volumePerDay">Volume for measurement day.</param>
        /// <param name="volumePerMeasurement">Volume for the whole measurement timr.</param>
        public NoFlowEventThreshold(byte measurementTime, decimal volumePerDay, decimal volumePerMeasurement)
        {
            // The values are fixed at construction and not range-checked. MeasurementTime is a day
            // count limited by its byte type to 0..255.
            MeasurementTime = measurementTime;
            VolumePerDay = volumePerDay;
            VolumePerMeasurement = volumePerMeasurement;
        }

        /// <summary>
        /// Duration in days.
        /// </summary>
        public byte MeasurementTime { get; private set; }

        /// <summary>
        /// A volume in litres.
        /// </summary>
        public decimal VolumePerDay { get; private set; }

        /// <summary>
        /// A volume in litres.
        /// </summary>
        public decimal VolumePerMeasurement { get; private set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // The print order is per day, per measurement, then days, which differs from the
            // constructor argument order.
            return string.Format("objętość w ciągu dnia: {0} objętość w ciągu zadanej liczby dni: {1} liczba dni postoju: {2}",
                VolumePerDay,
                VolumePerMeasurement,
                MeasurementTime);
        }
    }
}
