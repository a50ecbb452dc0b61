using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;
using ReverseFlowThresholdData = AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data.ReverseFlowThreshold;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Thresholds
{
    /// <summary>
    /// Represents the reverse flow threshold within a given period.
    /// </summary>
    public class ReverseFlowThreshold : WmbusRegisterWatermeterDependent<ReverseFlowThresholdData>
    {
        /// <summary>
        /// Gets the minimum flow threshold.
        /// </summary>
        /// <value>The minimum flow threshold.</value>
        /// <remarks>
        /// The unit of flow is dm3 per hour.
        /// </remarks>
        public decimal MinFlowThreshold
        {
            // Unlike the minimum-flow register, flow here is proportional to the byte, so 0x01
            // gives the smallest value and 0xFF the largest.
            get { return CalculateThreshold(0x01); }
        }

        /// <summary>
        /// Gets the maximum flow threshold.
        /// </summary>
        /// <value>The maximum flow threshold.</value>
        /// <remarks>
        /// The unit of flow is dm3 per hour.
        /// </remarks>
        public decimal MaxFlowThreshold
        {
            get { return CalculateThreshold(0xFF); }
        }

        /// <summary>
        /// Gets the minimum volume threshold.
        /// </summary>
        /// <value>The minimum volume threshold.</value>
        public decimal MinVolumeThreshold
        {
            // Volume uses the same scaling as flow, so these limits equal the flow limits.
            get { return CalculateThreshold(0x01); }
        }

        /// <summary>
        /// Gets the maximum volume threshold.
        /// </summary>
        /// <value>The maximum volume threshold.</value>
        public decimal MaxVolumeThreshold
        {
            get { return CalculateThreshold(0xFF); }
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
            get { return 0x56; }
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
        /// Initializes a new instance of the <see cref="ReverseFlowThreshold" /> class.
        /// </summary>
        /// <param name="watermeter">The watermeter.</param>
        internal ReverseFlowThreshold(Watermeter watermeter)
            : base(watermeter)
        {
        }

        /// <summary>
        /// Calculates the register byte from threshold.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The regiser byte.</returns>
        /// <remarks>
        /// The value is rounded to whole cubic decimeters. The resulting register byte value is rounded to whole numbers.
        /// </remarks>
        public byte CalculateRegisterByteFromThreshold(decimal value)
        {
            // Rounding first with the same WatermeterValue.Round used on decode lets a decoded
            // threshold encode back to its original byte.
            value = WatermeterValue.Round(value);

            // The cast truncates toward zero. Example: pulse weight 10 and value 37 give byte 3. A
            // quotient above 255 throws OverflowException.
            return (byte)(value/WatermeterValue.PulseWeight);
        }

        /// <summary>
        /// Calculates the threshold from register byte.
        /// </summary>
        /// <param name="registerByte">The register byte.</param>
        public decimal CalculateThreshold(byte registerByte)
        {
            decimal result = registerByte*WatermeterValue.PulseWeight;
            // Example: pulse weight 10 and byte 12 give 120.
            result = WatermeterValue.Round(result);

            return result;
        }

        public override ReverseFlowThresholdData OnDecode(Parameter parameter)
        {
            var bytes = parameter.Data;

            // Byte 0 is the flow threshold and byte 1 the volume threshold.
            return new ReverseFlowThresholdData(CalculateThreshold(bytes[0]), CalculateThreshold(bytes[1]));
        }

        protected override void ValidateOnEncode(ReverseFlowThresholdData value)
        {
            ValidationUtils.ThrowIfIsOutOfRange(MinFlowThreshold, MaxFlowThreshold, value.FlowThreshold);
            ValidationUtils.ThrowIfIsOutOfRange(MinVolumeThreshold, MaxVolumeThreshold, value.VolumeThreshold);
        }

        protected override byte[] OnEncode(ReverseFlowThresholdData value)
        {
            // The bytes are returned directly, in the order OnDecode reads them, without passing
            // through Parameter.
            return new byte[]
                       {
                           CalculateRegisterByteFromThreshold(value.FlowThreshold),
                           CalculateRegisterByteFromThreshold(value.VolumeThreshold)
                       };
        }
    }
}
