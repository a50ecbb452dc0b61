/*
 * Decodes an event record that extends the EventData4 layout with a maximum-flow value. The base
 * decoder runs first and fills the inherited fields, then the byte at index 10 is turned into a
 * flow and rounded. Flow unit, averaging period and decimal places are fixed at construction, so
 * one instance always decodes with one configuration.
 */
using AT.Enums;
using Apt.Utils;
using Apt.Utils.Conversion;
using Parameters = AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.Models.Events
{
    public class EventData6 : EventData4
    {
        #region Fields

        private readonly Parameters.Units _flowUnit;
        private readonly sbyte _flowDecimalPlaces;
        private readonly int _averageDurationPeriod;
        public decimal MaxFlow;

        #endregion

        #region Properties

        /// <summary>
        /// Virtual, and Decode reads this property rather than the field, so a subclass override
        /// changes the computed flow.
        /// </summary>
        internal virtual Parameters.Units FlowUnit
        {
            get { return _flowUnit; }
        }

        /// <summary>
        /// Also read by Decode through the property, so an override replaces the constructor value.
        /// </summary>
        protected virtual int AverageDurationPeriod
        {
            get { return _averageDurationPeriod; }
        }

        #endregion

        /// <summary>
        /// Volume settings go to the base class; the flow settings are kept here and used only by
        /// Decode.
        /// </summary>
        internal EventData6(WaterMeterPulseTypes pulseType, int averageDurationPeriod, Parameters.Units volumeUnit, Parameters.Units flowUnit, sbyte volumeDecimalPlaces, sbyte flowDecimalPlaces)
            : base(pulseType, volumeUnit, volumeDecimalPlaces)
        {
            _averageDurationPeriod = averageDurationPeriod;
            _flowUnit = flowUnit;
            _flowDecimalPlaces = flowDecimalPlaces;
        }

        #region Methods

        internal override void Decode(byte[] encodedData, IDateTimeProvider deviceDateTimeProvider)
        {
            // Runs the base decoding before the flow byte is read; encodedData needs at least 11
            // bytes, or indexing at 10 throws.
            base.Decode(encodedData, deviceDateTimeProvider);

            // MAX FLOW
            var maxFlowProgressive = encodedData[10];

            var maxFlow = Watermeters.ManufacturerFlowCalculator.CalculateFlowDv3600_900000(PulseType,
                AverageDurationPeriod, FlowUnit, maxFlowProgressive);

            // Rounds to the decimal places given at construction, not to a value taken from the
            // record.
            MaxFlow = MathExtensions.Round(maxFlow, _flowDecimalPlaces);
        }

        #endregion

        public override string ToString()
        {
            // Values are separated by spaces and have no labels.
            return string.Format("{0} {1} {2} {3} {4}",
                FirstOccurence, LastOccurence, Count, Volume, MaxFlow);
        }
    }
}
