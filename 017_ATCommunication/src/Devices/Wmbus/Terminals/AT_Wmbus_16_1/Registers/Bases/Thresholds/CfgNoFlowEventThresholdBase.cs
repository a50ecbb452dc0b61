/*
 * Writable 3-byte threshold for the no-flow event. Byte 0 holds a volume per day, byte 1 a volume
 * per measurement, and byte 2 a measurement time stored as is. Both volumes use the same
 * pulse-type conversion and the constructor's decimal places, but each has its own unit, so the
 * same raw byte can stand for different volumes in the two positions.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Thresholds
{
    using AT.Communication.Devices.Wmbus.Terminals.Models.Thresholds;
    using AT.Communication.Devices.Wmbus.Terminals.Watermeters;
    using AT.Communication.Registers;
    using AT.Enums;
    using AT.Models.Parameters;
    using Apt.Utils;
    using Apt.Utils.Conversion;

    /// <summary>
    /// Szybkość zużycia w kolejnych pomiarach.
    /// </summary>
    public abstract class CfgNoFlowEventThresholdBase : Register<NoFlowEventThreshold>
    {
        /// <summary>
        /// Shared by both volumes: VolumePerDayDecimalPlaces and VolumePerMeasurementDecimalPlaces
        /// both return this value.
        /// </summary>
        private readonly sbyte volumeDecimalPlaces;

        protected CfgNoFlowEventThresholdBase(sbyte volumeDecimalPlaces)
        {
            this.volumeDecimalPlaces = volumeDecimalPlaces;
        }

        protected abstract WaterMeterPulseTypes PulseType { get; }

        public abstract Units VolumePerDayUnit { get; }

        public abstract Units VolumePerMeasurementUnit { get; }

        /// <summary>
        /// The measurement time range is 1 to 255, so 0 fails validation.
        /// </summary>
        public byte MaxMeasurementTime => 255;

        public byte MinMeasurementTime => 1;

        /// <summary>
        /// Each volume limit comes from raw 255 rounded down or raw 1 rounded up in its own unit,
        /// so an accepted value stays within what the byte represents after rounding.
        /// </summary>
        public decimal MaxVolumePerDay => this.CalculateVolume(255, this.VolumePerDayUnit, MathExtensions.Floor);

        public decimal MinVolumePerDay => this.CalculateVolume(1, this.VolumePerDayUnit, MathExtensions.Ceiling);

        public decimal MaxVolumePerMeasurement => this.CalculateVolume(255, this.VolumePerMeasurementUnit, MathExtensions.Floor);

        public decimal MinVolumePerMeasurement => this.CalculateVolume(1, this.VolumePerMeasurementUnit, MathExtensions.Ceiling);

        public sbyte VolumePerDayDecimalPlaces => this.volumeDecimalPlaces;

        public sbyte VolumePerMeasurementDecimalPlaces => this.volumeDecimalPlaces;

        public override byte Length
        {
            get
            {
                return 3;
            }

            set
            {
            }
        }

        public override bool IsReadOnly => false;

        protected override byte[] OnEncode(NoFlowEventThreshold value)
        {
            // The byte order is per-day volume, per-measurement volume, then time, the same as
            // OnDecode.
            return new byte[] { this.CalculateRegisterValue(value.VolumePerDay, this.VolumePerDayUnit), this.CalculateRegisterValue(value.VolumePerMeasurement, this.VolumePerMeasurementUnit), value.MeasurementTime };
        }

        protected override void ValidateOnEncode(NoFlowEventThreshold value)
        {
            // The checks run in the order time, per-day volume, per-measurement volume, and the
            // first failure throws.
            ValidationUtils.ThrowIfIsOutOfRange(this.MinMeasurementTime, this.MaxMeasurementTime, value.MeasurementTime);
            ValidationUtils.ThrowIfIsOutOfRange(this.MinVolumePerDay, this.MaxVolumePerDay, value.VolumePerDay);
            ValidationUtils.ThrowIfIsOutOfRange(this.MinVolumePerMeasurement, this.MaxVolumePerMeasurement, value.VolumePerMeasurement);
        }

        /// <summary>
        /// The unit is a parameter so one helper can serve both volume bytes and their limits.
        /// </summary>
        private decimal CalculateVolume(byte rawValue, Units unit, System.Func<decimal, int, decimal> round)
        {
            decimal volume = VolumeCalculator.CalculateVolume(this.PulseType, unit, rawValue);
            volume = round.Invoke(volume, this.volumeDecimalPlaces);
            return volume;
        }

        private decimal CalculateVolume(byte rawValue, Units unit)
        {
            return this.CalculateVolume(rawValue, unit, MathExtensions.Round);
        }

        private byte CalculateRegisterValue(decimal volume, Units unit)
        {
            // The volume is rounded to volumeDecimalPlaces before conversion, and the calculator's
            // result is cast to a byte without further rounding.
            volume = MathExtensions.Round(volume, this.volumeDecimalPlaces);
            return (byte)VolumeCalculator.CalculateRegisterValue(this.PulseType, unit, volume);
        }

        protected override NoFlowEventThreshold OnDecode(byte[] data)
        {
            return new NoFlowEventThreshold
                       {
                           VolumePerDay = this.CalculateVolume(data[0], this.VolumePerDayUnit),
                           VolumePerMeasurement = this.CalculateVolume(data[1], this.VolumePerMeasurementUnit),
                           MeasurementTime = data[2]
                       };
        }
    }
}
