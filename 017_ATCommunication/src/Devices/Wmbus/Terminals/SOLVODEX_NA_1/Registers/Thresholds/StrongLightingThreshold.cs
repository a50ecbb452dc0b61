using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Thresholds
{
    /// <summary>
    /// Represents strong lighting threshold in percentage.
    /// </summary>
    public class StrongLightingThreshold : WmbusRegisterByte
    {
        internal StrongLightingThreshold()
        {
        }

        /// <summary>
        /// Gets the default value.
        /// </summary>
        /// <value>The default value.</value>
        public byte DefaultValue
        {
            // 0xEB lies inside MinValue..MaxValue, so the default passes ValidateOnEncode.
            get { return 0xEB; }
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
            get { return DataFieldTypes.DIF_8_BIT_INTEGER; }
        }

        /// <summary>
        /// Gets the number.
        /// </summary>
        /// <value>The number.</value>
        public override byte Number
        {
            get { return 0x51; }
        }

        /// <summary>
        /// Gets the minimum value the value of register can be.
        /// </summary>
        /// <value>The minimum value the value of register can be.</value>
        public override byte MinValue
        {
            // Zero is the only byte value rejected by validation.
            get { return 0x01; }
        }

        /// <summary>
        /// Gets the maximum value the value of register can be.
        /// </summary>
        /// <value>The maximum value the value of register can be.</value>
        public override byte MaxValue
        {
            // 0xFF is the largest byte, so the upper bound never rejects a value.
            get { return 0xFF; }
        }

        protected override void ValidateOnEncode(byte value)
        {
            // With these bounds, only 0 throws here.
            ValidationUtils.ThrowIfIsOutOfRange(MinValue, MaxValue, value);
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
    }
}
