/*
 * Writable 2-byte threshold for the max-flow event. Byte 0 holds a flow converted with
 * ManufacturerFlowCalculator's volume-based formula in FlowThresholdDvUnit, and byte 1 holds a
 * measurement counter stored as is. The limits come from raw bytes 1 and 255, and every flow
 * passing through is rounded to the decimal places given to the constructor.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Thresholds
{
    using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data;
    using AT.Communication.Devices.Wmbus.Terminals.Watermeters;
    using AT.Communication.Registers;
    using AT.Enums;
    using AT.Models.Parameters;
    using Apt.Utils;
    using Apt.Utils.Conversion;

    /// <summary>
    /// Szybkość zużycia w kolejnych pomiarach.
    /// </summary>
    public abstract class CfgMaxFlowEventThresholdBase : Register<MaxFlowEventThreshold>
    {
        /// <summary>
        /// Decimal places for every flow value this register produces or accepts.
        /// </summary>
        private readonly sbyte flowDecimalPlaces;

        protected CfgMaxFlowEventThresholdBase(sbyte flowDecimalPlaces)
        {
            this.flowDecimalPlaces = flowDecimalPlaces;
        }

        protected abstract WaterMeterPulseTypes PulseType { get; }

        protected abstract int AverageDurationPeriod { get; }

        public abstract Units FlowThresholdDvUnit { get; }

        /// <summary>
        /// The counter range is 1 to 255, so 0 fails validation on encode.
        /// </summary>
        public byte MinMeasurementCounter => 1;

        public byte MaxMeasurementCounter => 255;

        /// <summary>
        /// The flow for raw 1 is rounded up so the limit does not fall below what that byte
        /// represents. MaxFlowThresholdDv rounds raw 255 down for the same reason on the upper
        /// side.
        /// </summary>
        public decimal MinFlowThresholdDv => this.CalculateFlow(1, MathExtensions.Ceiling);

        public decimal MaxFlowThresholdDv => this.CalculateFlow(255, MathExtensions.Floor);

        public sbyte FlowThresholdDvDecimalPlaces => this.flowDecimalPlaces;

        public override byte Length
        {
            get
            {
                return 2;
            }

            set
            {
            }
        }

        public override bool IsReadOnly => false;

        protected override byte[] OnEncode(MaxFlowEventThreshold value)
        {
            // Bytes are written flow first, then counter, in the same order OnDecode reads them.
            return new[] { this.CalculateFlowRegisterValue(value.FlowThresholdDv), value.MeasurementCounter };
        }

        protected override MaxFlowEventThreshold OnDecode(byte[] data)
        {
            return new MaxFlowEventThreshold
                       {
                           FlowThresholdDv = this.CalculateFlow(data[0]),
                           MeasurementCounter = data[1]
                       };
        }

        protected override void ValidateOnEncode(MaxFlowEventThreshold value)
        {
            // The flow is checked first, so a bad flow is reported even when the counter is also
            // wrong.
            ValidationUtils.ThrowIfIsOutOfRange(this.MinFlowThresholdDv, this.MaxFlowThresholdDv, value.FlowThresholdDv);
            ValidationUtils.ThrowIfIsOutOfRange(this.MinMeasurementCounter, this.MaxMeasurementCounter, value.MeasurementCounter);
        }

        /// <summary>
        /// Shared by the limits and by decoding, which differ only in the rounding function:
        /// Ceiling or Floor for the limits, Round for values read from the device.
        /// </summary>
        private decimal CalculateFlow(byte rawValue, System.Func<decimal, int, decimal> round)
        {
            decimal flow = ManufacturerFlowCalculator.CalculateFlowDv3600_900000(this.PulseType, this.AverageDurationPeriod, this.FlowThresholdDvUnit, rawValue);
            flow = round.Invoke(flow, this.flowDecimalPlaces);
            return flow;
        }

        public decimal CalculateFlow(byte rawValue)
        {
            return this.CalculateFlow(rawValue, MathExtensions.Round);
        }

        public byte CalculateFlowRegisterValue(decimal flow)
        {
            // The flow is rounded to flowDecimalPlaces before conversion, and the calculator's
            // result is then cast straight to a byte.
            flow = MathExtensions.Round(flow, this.flowDecimalPlaces);
            return (byte)ManufacturerFlowCalculator.CalculateRegisterValueDv3600_900000(this.PulseType, this.AverageDurationPeriod, this.FlowThresholdDvUnit, flow);
        }
    }
}
