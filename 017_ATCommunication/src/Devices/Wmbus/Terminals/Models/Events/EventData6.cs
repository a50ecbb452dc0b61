/*
 * Extends the volume event with a maximum flow value. The base decode fills the timestamps, count
 * and volume. Byte 10 is then converted to a flow from pulse type, averaging period and flow unit,
 * and rounded to its own precision.
 */
using AT.Communication.Devices.Wmbus.Terminals.Watermeters;
using AT.Enums;
using AT.Models.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.Models.Events
{
    public class EventData6 : EventData4
    {
        private readonly Units _flowUnit;
        private readonly sbyte _flowDecimalPlaces;
        private readonly int _averageDurationPeriod;
        public decimal MaxFlow;

        internal virtual Units FlowUnit
        {
            get { return _flowUnit; }
        }

        protected virtual int AverageDurationPeriod
        {
            get { return _averageDurationPeriod; }
        }

        internal EventData6(WaterMeterPulseTypes pulseType, int averageDurationPeriod, Units volumeUnit, Units flowUnit, sbyte volumeDecimalPlaces, sbyte flowDecimalPlaces)
            : base(pulseType, volumeUnit, volumeDecimalPlaces)
        {
            _averageDurationPeriod = averageDurationPeriod;
            _flowUnit = flowUnit;
            _flowDecimalPlaces = flowDecimalPlaces;
        }

        internal override void Decode(byte[] encodedData, IDateTimeProvider deviceDateTimeProvider)
        {
            // Runs first, so the provider check and the volume fields come before the extra flow
            // byte is read; records need at least eleven bytes.
            base.Decode(encodedData, deviceDateTimeProvider);

            byte encodedFLow = encodedData[10];

            // The raw byte, 0 to 255, is passed as a decimal, with PulseType and
            // AverageDurationPeriod read through overridable properties.
            decimal flow = ManufacturerFlowCalculator.CalculateFlowDv3600_900000(PulseType, AverageDurationPeriod, FlowUnit, (decimal)encodedFLow);
            MaxFlow = MathExtensions.Round(flow, _flowDecimalPlaces);
        }

        public override string ToString()
        {
            return string.Format("{0} {1} {2} {3} {4}", FirstOccurence, LastOccurence, Count, Volume, MaxFlow);
        }
    }
}
