/*
 * Single-byte writable register holding the reverse-flow threshold as a volume in Unit. The raw
 * byte is converted using the pulse type and rounded to the decimal places given to the
 * constructor, and MinValue and MaxValue come from raw 1 and 255.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Thresholds
{
    using AT.Communication.Devices.Wmbus.Terminals.Watermeters;
    using AT.Communication.Registers;
    using AT.Enums;
    using AT.Models.Parameters;
    using Apt.Utils;
    using Apt.Utils.Conversion;

    /// <summary>
    /// Szybkość zużycia w kolejnych pomiarach.
    /// </summary>
    public abstract class CfgReverseFlowEventThresholdBase : RegisterDecimal
    {
        private readonly sbyte volumeDecimalPlaces;

        protected CfgReverseFlowEventThresholdBase(sbyte volumeDecimalPlaces)
        {
            this.volumeDecimalPlaces = volumeDecimalPlaces;
        }

        protected abstract WaterMeterPulseTypes PulseType { get; }

        protected abstract int AverageDurationPeriod { get; }

        public abstract Units Unit { get; }

        /// <summary>
        /// Rounding raw 1 up and raw 255 down keeps both limits inside the volumes the byte covers
        /// at volumeDecimalPlaces.
        /// </summary>
        public override decimal MinValue => this.CalculateVolume(1, MathExtensions.Ceiling);

        public override decimal MaxValue => this.CalculateVolume(255, MathExtensions.Floor);

        public sbyte ValueDecimalPlaces => this.volumeDecimalPlaces;

        public override bool IsReadOnly => false;

        /// <summary>
        /// Only byte 0 is read.
        /// </summary>
        protected override decimal OnDecode(byte[] data)
        {
            return CalculateVolume(data[0]);
        }

        protected override byte[] OnEncode(decimal value)
        {
            // CalculateVolumeRegisterValue rounds the value to volumeDecimalPlaces, then converts
            // it and casts the result to a byte.
            return new byte[] { CalculateVolumeRegisterValue(value) };
        }

        public override byte Length
        {
            get
            {
                return 1;
            }

            set
            {
            }
        }

        #region Volume

        /// <summary>
        /// Takes the rounding function as a parameter so the limits can use Ceiling and Floor while
        /// values read from the device use Round.
        /// </summary>
        private decimal CalculateVolume(byte rawValue, System.Func<decimal, int, decimal> round)
        {
            decimal volume = VolumeCalculator.CalculateVolume(this.PulseType, this.Unit, rawValue);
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
            return (byte)VolumeCalculator.CalculateRegisterValue(this.PulseType, this.Unit, volume);
        }

        public override string ToString()
        {
            // Shows the last decoded Value after a label.
            return $"objętość/czas pomiaru: {Value}";
        }

        #endregion
    }
}
