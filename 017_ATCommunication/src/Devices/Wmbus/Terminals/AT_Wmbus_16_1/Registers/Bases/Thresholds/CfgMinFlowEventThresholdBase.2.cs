/*
 * Writable 2-byte threshold for the min-flow event. Byte 0 holds a flow converted with the
 * time-based formula in FlowThresholdDtUnit, and byte 1 holds a volume per measurement in
 * VolumePerMeasurementUnit. Each half has its own decimal places, limits and rounding helpers.
 * Encode, decode and validation all go through those helpers, so both directions use the same
 * precision.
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
    public abstract class CfgMinFlowEventThresholdBase : Register<MinFlowEventThreshold>
    {
        private readonly sbyte volumeDecimalPlaces;

        private readonly sbyte flowDecimalPlaces;

        protected CfgMinFlowEventThresholdBase(sbyte volumeDecimalPlaces, sbyte flowDecimalPlaces)
        {
            this.volumeDecimalPlaces = volumeDecimalPlaces;
            this.flowDecimalPlaces = flowDecimalPlaces;
        }

        protected abstract WaterMeterPulseTypes PulseType { get; }

        protected abstract int AverageDurationPeriod { get; }

        public abstract Units VolumePerMeasurementUnit { get; }

        public abstract Units FlowThresholdDtUnit { get; }

        /// <summary>
        /// The minimum is taken from raw 254 and the maximum from raw 1, the reverse of the volume
        /// limits. For comparison, FlowBase decodes a first byte of 255 with a second of 0 as zero
        /// flow. This member is virtual, so a subclass can supply another minimum.
        /// </summary>
        public virtual decimal MinFlowThresholdDt => this.CalculateFlow(254, MathExtensions.Ceiling);

        public decimal MaxFlowThresholdDt => this.CalculateFlow(1, MathExtensions.Floor);

        /// <summary>
        /// The volume limits round raw 1 up and raw 255 down, which keeps both limits within what
        /// bytes 1 to 255 represent at volumeDecimalPlaces.
        /// </summary>
        public decimal MinVolume => this.CalculateVolume(1, MathExtensions.Ceiling);

        public decimal MaxVolume => this.CalculateVolume(255, MathExtensions.Floor);

        public sbyte FlowThresholdDtDecimalPlaces => this.flowDecimalPlaces;

        public sbyte VolumePerMeasurementDecimalPlaces => this.volumeDecimalPlaces;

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

        protected override byte[] OnEncode(MinFlowEventThreshold value)
        {
            // Byte 0 is the flow and byte 1 the volume, matching the order in OnDecode.
            return new byte[] { this.CalculateFlowRegisterValue(value.FlowThresholdDt), this.CalculateVolumeRegisterValue(value.Volume) };
        }

        protected override MinFlowEventThreshold OnDecode(byte[] data)
        {
            return new MinFlowEventThreshold
                       {
                           FlowThresholdDt = this.CalculateFlow(data[0]),
                           Volume = this.CalculateVolume(data[1])
                       };
        }

        protected override void ValidateOnEncode(MinFlowEventThreshold value)
        {
            // The flow is checked before the volume, and the first value out of range throws.
            ValidationUtils.ThrowIfIsOutOfRange(this.MinFlowThresholdDt, this.MaxFlowThresholdDt, value.FlowThresholdDt);
            ValidationUtils.ThrowIfIsOutOfRange(this.MinVolume, this.MaxVolume, value.Volume);
        }

        #region Volume

        /// <summary>
        /// Serves the limits with Ceiling or Floor and the public CalculateVolume with Round.
        /// </summary>
        private decimal CalculateVolume(byte rawValue, System.Func<decimal, int, decimal> round)
        {
            decimal volume = VolumeCalculator.CalculateVolume(this.PulseType, this.VolumePerMeasurementUnit, rawValue);
            volume = round.Invoke(volume, this.volumeDecimalPlaces);
            return volume;
        }

        public decimal CalculateVolume(byte rawValue)
        {
            return this.CalculateVolume(rawValue, MathExtensions.Round);
        }

        public byte CalculateVolumeRegisterValue(decimal volume)
        {
            volume = MathExtensions.Round(volume, this.volumeDecimalPlaces);
            // The volume is rounded to volumeDecimalPlaces, and the calculator's result is then
            // cast directly to a byte.
            return (byte)VolumeCalculator.CalculateRegisterValue(this.PulseType, this.VolumePerMeasurementUnit, volume);
        }

        #endregion

        #region Flow

        /// <summary>
        /// Follows the same pattern as the volume helper: the limits pass Ceiling or Floor, and
        /// decoding passes Round.
        /// </summary>
        private decimal CalculateFlow(byte rawValue, System.Func<decimal, int, decimal> round)
        {
            decimal flow = ManufacturerFlowCalculator.CalculateFlowDt0_3600(this.PulseType, this.AverageDurationPeriod, this.FlowThresholdDtUnit, rawValue);
            flow = round.Invoke(flow, this.flowDecimalPlaces);
            return flow;
        }

        public decimal CalculateFlow(byte rawValue)
        {
            return this.CalculateFlow(rawValue, MathExtensions.Round);
        }

        public byte CalculateFlowRegisterValue(decimal flow)
        {
            flow = MathExtensions.Round(flow, this.flowDecimalPlaces);
            // Unlike the volume path, the calculator's result is rounded to the nearest whole
            // number before the cast, so 12.6 becomes 13 rather than 12.
            return (byte)System.Math.Round(ManufacturerFlowCalculator.CalculateRegisterValueDt0_3600(this.PulseType, this.AverageDurationPeriod, this.FlowThresholdDtUnit, flow));
        }

        #endregion
    }
}
