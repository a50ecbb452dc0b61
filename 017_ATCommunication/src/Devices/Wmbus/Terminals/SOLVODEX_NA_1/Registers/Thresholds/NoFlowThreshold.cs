using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils.Conversion;
using Apt.Utils;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Thresholds
{
    /// <summary>
    /// Represents NoFlowThreshold.
    /// </summary>
    public class NoFlowThreshold : WmbusRegisterWatermeterDependent<NoFlowEventThreshold>
    {
        /// <summary>
        /// Depends only on the watermeter; no model register is involved.
        /// </summary>
        internal NoFlowThreshold(Watermeter watermeter)
            : base(watermeter)
        {
        }

        /// <summary>
        /// Gets the maximum volume per day.
        /// </summary>
        /// <value>The maximum volume per day.</value>
        public decimal MaxVolumePerDay
        {
            // Per-day and per-measurement volumes share one byte scaling, so their limits are
            // identical.
            get { return CalculateVolume(0xFF); }
        }

        /// <summary>
        /// Gets the minimum volume per day.
        /// </summary>
        /// <value>The minimum volume per day.</value>
        public decimal MinVolumePerDay
        {
            get { return CalculateVolume(0x01); }
        }

        /// <summary>
        /// Gets the maximum volume per measurement.
        /// </summary>
        /// <value>The maximum volume per measurement.</value>
        public decimal MaxVolumePerMeasurement
        {
            get { return CalculateVolume(0xFF); }
        }

        /// <summary>
        /// Gets the minimum volume per measurement.
        /// </summary>
        /// <value>The minimum volume per measurement.</value>
        public decimal MinVolumePerMeasurement
        {
            get { return CalculateVolume(0x01); }
        }

        /// <summary>
        /// Gets the maximum measurement time.
        /// </summary>
        /// <value>The maximum measurement time.</value>
        public byte MaxMeasurementTime
        {
            // ValidateOnEncode checks only the two volumes; these measurement-time limits are
            // exposed for callers.
            get { return 0xFE; }
        }

        /// <summary>
        /// Gets the minimum measurement time.
        /// </summary>
        /// <value>The minimum measurement time.</value>
        public byte MinMeasurementTime
        {
            get { return 0x01; }
        }

        /// <summary>
        /// Gets the VIF code.
        /// </summary>
        /// <value>The VIF code.</value>
        internal override VIF_CODES VifCode
        {
            get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
        }

        /// <summary>
        /// Gets a Boolean value indicating whether this <see cref="NoFlowThreshold" /> is read only.
        /// </summary>
        /// <value><c>true</c> if read only; otherwise, <c>false</c>.</value>
        public override bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        internal override DataFieldTypes Type
        {
            get { return DataFieldTypes.DIF_24_BIT_INTEGER; }
        }

        /// <summary>
        /// Gets the number.
        /// </summary>
        /// <value>The number.</value>
        public override byte Number
        {
            get { return 0x53; }
        }

        /// <summary>
        /// Gets a Boolean value indicating whether this instance can be saved.
        /// </summary>
        /// <value><c>true</c> if this instance can be saved; otherwise, <c>false</c>.</value>
        public override bool CanBeSaved
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a Boolean value indicating whether this instance can be read.
        /// </summary>
        /// <value><c>true</c> if this instance can be read; otherwise, <c>false</c>.</value>
        public override bool CanBeRead
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a Boolean value indicating whether this instance can be reset.
        /// </summary>
        ///  <value><c>true</c> if this instance can be reset; otherwise, <c>false</c>.</value>
        public override bool CanBeReset
        {
            get { return false; }
        }

        /// <summary>
        /// Calculates the volume.
        /// </summary>
        /// <param name="registerByte">The register byte.</param>
        public decimal CalculateVolume(byte registerByte)
        {
            // Example: pulse weight 10 gives 2550 for byte 0xFF.
            decimal result = registerByte*WatermeterValue.PulseWeight;
            result = WatermeterValue.Round(result);

            return result;
        }

        /// <summary>
        /// Calculates the register byte from volume.
        /// </summary>
        /// <param name="volume">The volume.</param>
        public byte CalculateRegisterByteFromVolume(decimal volume)
        {
            // The volume is rounded the same way CalculateVolume rounds, so a decoded value
            // encodes back to its byte.
            volume = WatermeterValue.Round(volume);

            // The cast truncates: with pulse weight 10, a volume of 25 gives byte 2. A quotient
            // above 255 throws OverflowException.
            return (byte)(volume/WatermeterValue.PulseWeight);
        }

        protected override void ValidateOnEncode(NoFlowEventThreshold value)
        {
            ValidationUtils.ThrowIfIsOutOfRange(MinVolumePerDay, MaxVolumePerDay, value.VolumePerDay);
            ValidationUtils.ThrowIfIsOutOfRange(MinVolumePerMeasurement, MaxVolumePerMeasurement, value.VolumePerMeasurement);
        }

        public override NoFlowEventThreshold OnDecode(Parameter parameter)
        {
            var bytes = parameter.Data;

            // Layout: byte 0 is volume per day, byte 1 volume per measurement, byte 2 the raw
            // measurement time. The constructor takes the time first.
            return new NoFlowEventThreshold(bytes[2], CalculateVolume(bytes[0]), CalculateVolume(bytes[1]));
        }

        protected override byte[] OnEncode(NoFlowEventThreshold value)
        {
            // The byte order must match OnDecode; the measurement time is stored without
            // conversion.
            var data = new byte[3];
            data[0] = CalculateRegisterByteFromVolume(value.VolumePerDay);
            data[1] = CalculateRegisterByteFromVolume(value.VolumePerMeasurement);
            data[2] = value.MeasurementTime;

            Parameter.Decode(data);

            return Parameter.Data;
        }
    }
}
