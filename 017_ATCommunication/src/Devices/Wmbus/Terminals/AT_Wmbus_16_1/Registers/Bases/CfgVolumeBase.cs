/*
 * Converts a 4-byte pulse counter to and from a volume in Unit, using the subclass's pulse type
 * and decimal places. Decoding and encoding both store the raw counter in NumberOfPulses, so it
 * matches the last value moved in either direction.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases
{
    using System;

    using AT.Communication.Devices.Wmbus.Terminals.Watermeters;
    using AT.Communication.Registers;
    using Apt.Utils.Conversion;
    using AT.Enums;
    using AT.Meters;
    using AT.Models.Parameters;
    using Apt.Utils;

    public abstract class CfgVolumeBase : RegisterDecimal
    {
        public abstract sbyte ValueDecimalPlaces { get; }

        protected abstract WaterMeterPulseTypes PulseType { get; }

        protected abstract int AverageDurationPeriod { get; }

        public abstract Units Unit { get; }

        /// <summary>
        /// This is the largest volume accepted on encode: int.MaxValue divided by ten to the power
        /// ValueDecimalPlaces, floored to a whole number. With 3 places, 2147483647 / 1000 =
        /// 2147483.647, which gives 2147483.
        /// </summary>
        public override decimal MaxValue => MathExtensions.Floor(int.MaxValue / (decimal)Math.Pow(10, this.ValueDecimalPlaces), 0);

        public override decimal MinValue => 0.0M;

        public decimal PulseWeight => WaterMeterPulse.GetPulseWeight(this.PulseType);

        public int NumberOfPulses { get; private set; }

        protected override void ValidateOnEncode(decimal value)
        {
            ValidationUtils.ThrowIfIsOutOfRange(this.MinValue, this.MaxValue, value);
        }

        protected override decimal OnDecode(byte[] data)
        {
            // The counter is kept so that derived classes can report it alongside the volume.
            this.NumberOfPulses = data.ToInt32(0);
            return VolumeCalculator.CalculateVolume(this.PulseType, this.Unit, this.NumberOfPulses).Round(this.ValueDecimalPlaces);
        }

        protected override byte[] OnEncode(decimal volume)
        {
            // Digits beyond ValueDecimalPlaces are dropped before the volume is turned into
            // pulses, so encoding and decoding work at the same precision.
            volume = volume.Round(this.ValueDecimalPlaces);
            this.NumberOfPulses = (int)VolumeCalculator.CalculateRegisterValue(this.PulseType, this.Unit, volume);
            return this.NumberOfPulses.GetBytes();
        }

        public override bool IsReadOnly => false;

        public override byte Length
        {
            get
            {
                // The size is fixed, and the setter discards any assignment.
                return 4;
            }

            set
            {
            }
        }

        internal override bool HasInstantReadParameters => false;
    }
}
