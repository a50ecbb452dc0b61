using System;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils.Conversion;
using Apt.Utils;
using MathExtension = Apt.Utils.MathExtensions;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Thresholds
{
    /// <summary>
    /// Represents minimal flow threshold.
    /// </summary>
    public class MinFlowThreshold : WmbusRegisterWatermeterDependent<MinFlowEventThreshold>
    {
        /// <summary>
        /// Gets the watermeter model register.
        /// </summary>
        /// <value>The watermeter model register.</value>
        protected WatermeterModel WatermeterModelRegister
        {
            // Index 1 must match the position of the model among the arguments passed to the base
            // constructor; the watermeter comes first.
            get { return (WatermeterModel)Notifiers[1]; }
        }

        /// <summary>
        /// Gets the registers this register is dependent on.
        /// </summary>
        /// <value>The registers this register is dependent on.</value>
        public override Communication.Registers.IRegister[] IsDependentOn
        {
            // Both the watermeter and its model are reported, because the conversions below read
            // WatermeterValue (averaging duration and pulse weight).
            get { return new Communication.Registers.IRegister[] { WatermeterRegister, WatermeterModelRegister }; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MinFlowThreshold" /> class.
        /// </summary>
        /// <param name="watermeter">The watermeter.</param>
        /// <param name="watermeterModel">The watermeter model.</param>
        internal MinFlowThreshold(Watermeter watermeter, WatermeterModel watermeterModel)
            : base(watermeter, watermeterModel)
        {
        }

        /// <summary>
        /// Gets the maximum threshold.
        /// </summary>
        /// <value>The maximum threshold.</value>
        public decimal MaxThreshold
        {
            // Flow is inversely proportional to the register byte, so the smallest nonzero byte,
            // 0x01, gives the largest threshold. Byte 0 would divide by zero.
            get { return CalculateThreshold(0x01); }
        }

        /// <summary>
        /// Gets the minimum threshold.
        /// </summary>
        /// <value>The minimum threshold.</value>
        public decimal MinThreshold
        {
            // 0xFF gives the smallest flow. Ceiling keeps the reported minimum at or above the
            // exact value.
            get { return CalculateThreshold(0xFF, MathExtension.Ceiling); }
        }

        /// <summary>
        /// Gets the maximum volume.
        /// </summary>
        /// <value>The maximum volume.</value>
        public uint MaxVolume
        {
            // Volume grows with the byte, so 0xFF gives the largest volume.
            get { return CalculateVolume(0xFF); }
        }

        /// <summary>
        /// Gets the minimum volume.
        /// </summary>
        /// <value>The minimum volume.</value>
        public uint MinVolume
        {
            get { return CalculateVolume(0x01); }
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
        /// Gets a Boolean value indicating whether this <see cref="MinFlowThreshold" /> is read only.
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
            get { return DataFieldTypes.DIF_16_BIT_INTEGER; }
        }

        /// <summary>
        /// Gets the number.
        /// </summary>
        /// <value>The number.</value>
        public override byte Number
        {
            get { return 0x54; }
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
        /// Calculates the register byte from threshold.
        /// </summary>
        /// <param name="threshold">The threshold.</param>
        /// <returns>
        /// The register byte from threshold calculation result.
        /// </returns>
        /// <remarks>
        /// The result is rounded to whole numbers.
        /// </remarks>
        public byte CalculateRegisterByteFromThreshold(decimal threshold)
        {
            // The input is cut to two decimals before it becomes the divisor. A threshold of 0
            // throws DivideByZeroException.
            threshold = MathExtension.Round(threshold, 2);

            // Example: averaging 60 and pulse weight 1 dm3 give 3600 / 60 * 1 = 60, so threshold
            // 20 gives byte 3. A result above 255 makes the decimal-to-byte cast throw
            // OverflowException.
            return (byte)MathExtension.Round(3600.0M / WatermeterValue.AveragingDurationValue * WatermeterValue.PulseWeightDm3 / threshold, 0);
        }

        /// <summary>
        /// Calculates the threshold from register byte.
        /// </summary>
        /// <param name="registerByte">The register byte.</param>
        /// <returns>The threshold.</returns>
        public decimal CalculateThreshold(byte registerByte)
        {
            return CalculateThreshold(registerByte, MathExtension.Round);
        }

        /// <summary>
        /// Calculates the threshold.
        /// </summary>
        /// <param name="registerByte">The register byte.</param>
        /// <param name="round">The round function.</param>
        /// <returns>The thershold.</returns>
        private decimal CalculateThreshold(byte registerByte, Func<decimal, int, decimal> round)
        {
            // Same formula as the encoding, solved for the threshold; registerByte 0 throws
            // DivideByZeroException.
            var threshold = 3600.0M / WatermeterValue.AveragingDurationValue * WatermeterValue.PulseWeightDm3 / registerByte;

            threshold = round(threshold, 0);

            return threshold;
        }

        /// <summary>
        /// Calculates the volume of specified register byte.
        /// </summary>
        /// <param name="registerByte">The register byte.</param>
        /// <returns>The volume in liters.</returns>
        /// <remarks>
        /// The result volume is rounded in favor of the positive value.
        /// </remarks>
        public uint CalculateVolume(byte registerByte)
        {
            // Example: with 10 dm3 per pulse, byte 25 gives 250.
            return (uint)MathExtension.Round(registerByte * WatermeterValue.PulseWeightDm3, 0);
        }

        /// <summary>
        /// Calculates the register byte from volume.
        /// </summary>
        /// <param name="volume">The volume.</param>
        /// <returns>The register byte.</returns>
        /// <remarks>
        /// The result is rounded to whole units.
        /// </remarks>
        public byte CalculateRegisterByteFromVolume(uint volume)
        {
            // Division is in decimal, because PulseWeightDm3 is decimal. A quotient above 255
            // throws OverflowException on the cast.
            return (byte)MathExtension.Round(volume / WatermeterValue.PulseWeightDm3, 0);
        }

        public override MinFlowEventThreshold OnDecode(Parameter parameter)
        {
            // Byte 0 holds the threshold and byte 1 the volume; OnEncode must keep the same order.
            var bytes = parameter.Data;

            return new MinFlowEventThreshold
            {
                Threshold = CalculateThreshold(bytes[0]),
                Volume = CalculateVolume(bytes[1])
            };
        }

        protected override byte[] OnEncode(MinFlowEventThreshold value)
        {
            // The two bytes are packed into one 16-bit value, threshold first, then volume,
            // mirroring OnDecode.
            var register = new[]
                         {
                             CalculateRegisterByteFromThreshold(value.Threshold),
                             CalculateRegisterByteFromVolume(value.Volume)
                         }
                .ToInt16(0,
                         true);

            Parameter.Encode(register);

            return Parameter.Data;
        }

        protected override void ValidateOnEncode(MinFlowEventThreshold value)
        {
            // Both ranges are derived from the current watermeter values, so the accepted input
            // changes when those registers change.
            ValidationUtils.ThrowIfIsOutOfRange(MinThreshold, MaxThreshold, value.Threshold);
            ValidationUtils.ThrowIfIsOutOfRange(MinVolume, MaxVolume, value.Volume);
        }
    }
}
