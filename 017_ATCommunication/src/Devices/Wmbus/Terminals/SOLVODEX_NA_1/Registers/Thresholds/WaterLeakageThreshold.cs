using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils.Conversion;
using Apt.Utils;
using WaterLeakageThresholdData = AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data.WaterLeakageThreshold;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Thresholds
{
    /// <summary>
    /// Represents the water leakage threshold.
    /// </summary>
    public class WaterLeakageThreshold : WmbusRegisterWatermeterDependent<WaterLeakageThresholdData>
    {
        /// <summary>
        /// Gets the watermeter model register.
        /// </summary>
        /// <value>The watermeter model register.</value>
        protected WatermeterModel WatermeterModelRegister
        {
            // Index 1 must match the position of the model among the arguments passed to the base
            // constructor.
            get { return (WatermeterModel)Notifiers[1]; }
        }

        /// <summary>
        /// Gets the registers this register is dependent on.
        /// </summary>
        /// <value>The registers this register is dependent on.</value>
        public override Communication.Registers.IRegister[] IsDependentOn
        {
            // The threshold conversions read WatermeterValue, so both source registers are listed.
            get { return new Communication.Registers.IRegister[] { WatermeterRegister, WatermeterModelRegister }; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WaterLeakageThreshold" /> class.
        /// </summary>
        /// <param name="watermeter">The watermeter.</param>
        /// <param name="watermeterModel">The watermeter model.</param>
        internal WaterLeakageThreshold(Watermeter watermeter, WatermeterModel watermeterModel)
            : base(watermeter, watermeterModel)
        {
        }

        /// <summary>
        /// Gets the maximum leakage duration.
        /// </summary>
        /// <value>The maximum duration.</value>
        public ushort MaxDuration
        {
            // 42 encodes to 42 * 6 = 252, which fits a byte; 43 would give 258 and overflow the
            // cast.
            get { return 42; }
        }

        /// <summary>
        /// Gets the minimum leakage duration.
        /// </summary>
        /// <value>The minimum duration.</value>
        public ushort MinDuration
        {
            get { return 1; }
        }

        /// <summary>
        /// Gets the maximum threshold.
        /// </summary>
        /// <value>The maximum threshold.</value>
        public decimal MaxThreshold
        {
            // Byte 0x01 gives the largest flow. Floor keeps the maximum at or below the exact
            // value.
            get { return CalculateThreshold(0x01, WatermeterValue.FloorDm3); }
        }

        /// <summary>
        /// Gets the minimum threshold.
        /// </summary>
        /// <value>The minimum threshold.</value>
        public decimal MinThreshold
        {
            // Byte 0xFF gives the smallest flow. Ceiling keeps the minimum at or above it.
            get { return CalculateThreshold(0xFF, WatermeterValue.CeilingDm3); }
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
        /// Gets a Boolean value indicating whether this instance is read only.
        /// </summary>
        /// <value><c>true</c> if this instance is read only; otherwise, <c>false</c>.</value>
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
            get { return DataFieldTypes.DIF_16_BIT_INTEGER; }
        }

        /// <summary>
        /// Gets the number.
        /// </summary>
        /// <value>The number.</value>
        public override byte Number
        {
            get { return 0x57; }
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
        /// Calculates the leakage duration.
        /// </summary>
        /// <param name="registerByte">The register byte.</param>
        /// <returns>The leakage duration.</returns>
        /// <remarks>
        /// The result is rounded to whole minutes.
        /// </remarks>
        public ushort CalculateDuration(byte registerByte)
        {
            // The cast truncates: byte 255 gives 42.5, which becomes 42, and bytes 0 to 5 decode
            // to 0.
            return (ushort)(registerByte * 10.0M / 60.0M);
        }

        /// <summary>
        /// Calculates the register byte from leakage duration.
        /// </summary>
        /// <param name="duration">The duration.</param>
        /// <returns>The register byte.</returns>
        /// <remarks>
        /// The result is rounded to whole numbers in favor of the positive value.
        /// </remarks>
        public byte CalculateRegisterByteFromDuration(ushort duration)
        {
            // Multiplying by 6 is exact, so durations 1..42 round-trip. Example: 7 gives 42, and
            // 42 decodes to 7.
            return (byte)(duration * 60.0M / 10.0M);
        }

        /// <summary>
        /// Calculates the register byte from threshold.
        /// </summary>
        /// <param name="threshold">The threshold.</param>
        /// <returns>The register byte.</returns>
        /// <remarks>
        /// The threshold is rounded to whole cubic decimeters. The result register byte is rounded to whole numbers in favor of the positive value.
        /// </remarks>
        public byte CalculateRegisterByteFromThreshold(decimal threshold)
        {
            // A threshold that rounds to 0 throws DivideByZeroException below.
            threshold = WatermeterValue.RoundDm3(threshold);

            // The quotient is rounded half away from zero. A result above 255 throws
            // OverflowException.
            return (byte)System.Math.Round(3600.0M / WatermeterValue.AveragingDurationValue * WatermeterValue.PulseWeightDm3 / threshold, System.MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Calculates the threshold.
        /// </summary>
        /// <param name="registerByte">The register byte.</param>
        /// <param name="round">The round function.</param>
        /// <returns>
        /// The threshold calculation result
        /// </returns>
        /// <remarks>
        /// The threshold is rounded to whole cubic decimeters.
        /// </remarks>
        private decimal CalculateThreshold(byte registerByte, System.Func<decimal, decimal> round)
        {
            // Flow is inversely proportional to the byte; registerByte 0 throws
            // DivideByZeroException.
            var threshold = 3600.0M / WatermeterValue.AveragingDurationValue * WatermeterValue.PulseWeightDm3 / registerByte;

            threshold = round(threshold);

            return threshold;
        }

        /// <summary>
        /// Calculates the threshold.
        /// </summary>
        /// <param name="registerByte">The register byte.</param>
        /// <returns>
        /// The threshold calculation result
        /// </returns>
        public decimal CalculateThreshold(byte registerByte)
        {
            return CalculateThreshold(registerByte, WatermeterValue.RoundDm3);
        }

        public override WaterLeakageThresholdData OnDecode(Parameter parameter)
        {
            var bytes = parameter.Data;

            // Byte 0 is the threshold and byte 1 the duration.
            return new WaterLeakageThresholdData
            {
                Threshold = CalculateThreshold(bytes[0]),
                Duration = CalculateDuration(bytes[1])
            };
        }

        protected override byte[] OnEncode(WaterLeakageThresholdData value)
        {
            // Threshold first, then duration, the order OnDecode reads.
            var register = new[]
                         {
                             CalculateRegisterByteFromThreshold(value.Threshold),
                             CalculateRegisterByteFromDuration(value.Duration)
                         }
                .ToInt16(0,
                         true);

            Parameter.Encode(register);

            return Parameter.Data;
        }

        protected override void ValidateOnEncode(WaterLeakageThresholdData value)
        {
            // MaxDuration is what keeps CalculateRegisterByteFromDuration inside a byte.
            ValidationUtils.ThrowIfIsOutOfRange(MinThreshold, MaxThreshold, value.Threshold);
            ValidationUtils.ThrowIfIsOutOfRange(MinDuration, MaxDuration, value.Duration);
        }
    }
}
